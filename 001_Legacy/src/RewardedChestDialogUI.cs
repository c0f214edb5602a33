/*
 * Runs a rewarded-chest dialog by writing its state into named values under "RewardedChest.*" keys
 * in the root registry. Awake registers the back, open and claim button callbacks by string key
 * and creates those values. set_values then loads a chest and up to five rewards and resets the
 * open state. The open callback plays a clip picked by reward count and marks the box opened once
 * that clip's length has passed, while Update turns on tap-to-open and then tap-to-claim flags
 * after idle delays. Button presses are passed on as static events carrying the chest's source and
 * type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RewardedChestDialogUI handles the ui for the rewarded chest dialog, it animates the box, sets up the
/// reward display values, and plays sounds for animations.
/// </summary>
public class RewardedChestDialogUI : MonoBehaviour
{
  /* -----  In  Editor Modifiable Variables  -----*/

  [SerializeField]
  private Animation m_open_animation = null;

  /// <summary>
  /// Indexed by reward count minus one when opening, and set_values samples index 4, so at least
  /// five clips are expected, one per reward count.
  /// </summary>
  [SerializeField]
  private AnimationClip[] m_open_animation_clips = null;

  [SerializeField]
  private AnimationClip m_chest_idle_animation = null;

  [SerializeField]
  private AnimationClip m_chest_open_animation = null;

  /// <summary>
  /// Seconds before the tap-to-open flag is set; after it fires, Update restarts the timer and sets
  /// the flag again each interval.
  /// </summary>
  [SerializeField]
  private float m_tap_to_open_idle_time = 2.0f;

  /// <summary>
  /// Same idle delay for the tap-to-claim flag, counted only once the box has finished opening.
  /// </summary>
  [SerializeField]
  private float m_tap_to_claim_idle_time = 2.0f;

  /// <summary>
  /// Static, so subscribers receive these from every dialog instance.
  /// </summary>
  public static event Action<RewardedChestSource, string> on_claim_reward_back_button_clicked_event;

  public static event Action<RewardedChestSource, string> on_open_chest_clicked_event;

  public static event Action<RewardedChestSource, string> on_claim_rewards_clicked_event;

  /* -----  Private Variables  -----*/

  private NamedValueBool m_back_button_enabled;

  private NamedValueInt m_coin_reward_amount;

  private NamedValueInt m_seasonal_coin_reward_amount;

  private NamedValueBool m_box_opened;

  private NamedValueBool m_tap_to_open_enabled;

  private NamedValueBool m_tap_to_claim_enabled;

  private NamedValueTexture m_background;

  private NamedValueObject m_chest_object;

  private NamedValueString m_chest_animation_clip;

  /// <summary>
  /// Five fixed reward slots; Awake and set_values both loop exactly five times.
  /// </summary>
  private NamedValueObject[] m_reward_objects = new NamedValueObject[5];

  private NamedValueString[] m_reward_texts = new NamedValueString[5];

  private NamedValueInt[] m_reward_amounts = new NamedValueInt[5];

  private NamedValueInt[] m_reward_rarity_values = new NamedValueInt[5];

  /// <summary>
  /// Assigned by set_values; every callback reads its Source and ChestType, so set_values must run
  /// before any button press.
  /// </summary>
  private Chest m_current_chest = null;

  /// <summary>
  /// After set_values with at least one reward this is between 1 and 5, and it picks the opening
  /// clip.
  /// </summary>
  private int m_current_num_rewards = 0;

  /// <summary>
  /// Blocks a second open while one is under way; only set_values clears it.
  /// </summary>
  private bool m_box_open_started = false;

  /// <summary>
  /// One timer serves both idle phases in Update.
  /// </summary>
  private float m_time_since_display = 0.0f;

  /* -----  Unity Methods  -----*/

  ///
  /// Called once when the object is first created or instantiated into a scene.
  ///
  /// We are registering all the different callbacks necessary for the dialog and initializing
  /// the values for this dialog.
  ///
  private void Awake()
  {
    // Register all delegates necessary for interaction.
    DefaultCallbackRegistry.Instance.register_callback("RewardedChest.OnBackButtonClicked", on_back_button_clicked);
    DefaultCallbackRegistry.Instance.register_callback("RewardedChest.OnOpenBoxButtonClicked", on_open_box_clicked);
    DefaultCallbackRegistry.Instance.register_callback("RewardedChest.on_claim_rewards_button_clicked", on_claim_rewards_button_clicked);

    // Set up the values that will be used for this dialog.
    m_back_button_enabled = NamedValueRegistry.Root.set_bool("RewardedChest.BackButtonEnabled", false);
    m_tap_to_open_enabled = NamedValueRegistry.Root.set_bool("RewardedChest.TapToOpenEnabled", false);
    m_tap_to_claim_enabled = NamedValueRegistry.Root.set_bool("RewardedChest.TapToClaimEnabled", false);
    m_box_opened = NamedValueRegistry.Root.set_bool("RewardedChest.BoxOpened", false);
    m_background = NamedValueRegistry.Root.set_texture("RewardedChest.Background", null);
    m_chest_object = NamedValueRegistry.Root.set_object("RewardedChest.ChestObject", null);
    // Reads the idle clip's name, so that clip must be assigned before Awake runs.
    m_chest_animation_clip = NamedValueRegistry.Root.set_string("RewardedChest.ChestAnimation", m_chest_idle_animation.name);
    m_coin_reward_amount = NamedValueRegistry.Root.set_int("RewardedChest.CoinRewardAmount", 0);
    m_seasonal_coin_reward_amount = NamedValueRegistry.Root.set_int("RewardedChest.SeasonalCoinRewardAmount", 0);

    // Registry keys are 1-based: slot 0 is stored as RewardObject_1, slot 4 as RewardObject_5.
    for (int i = 0; i < 5; i++)
    {
      m_reward_objects[i] = NamedValueRegistry.Root.set_object($"RewardedChest.RewardObject_{i+1}", null);
      m_reward_rarity_values[i] = NamedValueRegistry.Root.set_int($"RewardedChest.RewardRarity_{i+1}", 0);
      m_reward_amounts[i] = NamedValueRegistry.Root.set_int($"RewardedChest.RewardAmount_{i+1}", 0);
      m_reward_texts[i] = NamedValueRegistry.Root.set_string($"RewardedChest.RewardText_{i+1}", string.Empty);
    }
  }

  /* -----  Public Methods  -----*/

  ///
  /// This method is to open the rewarded chest dialog, and set up the rewards that will be displayed
  /// in the chest. 
  ///
  /// @param num_coins.
  /// @param List<SaveableRewardInfo> rewards.
  /// 
  public void set_values(int num_coins, int num_seasonal_coins, List<SaveableRewardInfo> rewards, Chest chest)
  {
    m_current_chest = chest;

    // Samples frame 0 of the fifth clip to put the rig back in its starting pose before the dialog
    // is shown again.
    m_open_animation[m_open_animation_clips[4].name].clip.SampleAnimation(gameObject, 0);
    m_back_button_enabled.Value = chest.AllowBackButton;

    m_box_open_started = false;
    m_box_opened.Value = false;
    m_chest_animation_clip.Value = m_chest_idle_animation.name;
    m_coin_reward_amount.Value = num_coins;

    SeasonalContentManager seasonnalContentManager = MonoBehaviourSingleton<SeasonalContentManager>.Instance;
    // The seasonal amount is shown only while a phase is active and the current machine's
    // identifier is not "Casino"; otherwise it is forced to 0.
    if (seasonnalContentManager.IsPhaseActive && MachineProxy.CurrentMachine.Identifier != "Casino")
    {
      m_seasonal_coin_reward_amount.Value = num_seasonal_coins;
    }
    else
    {
      m_seasonal_coin_reward_amount.Value = 0;
    }

    m_background.Value = chest.RewardBackground;
    m_chest_object.Value = chest.ChestObject;

    // Load Reward Display Values
    for (int i = 0; i < 5; i++)
    {
      // Slots past the end of the list are cleared so values from an earlier chest do not stay on
      // screen.
      if (rewards.Count <= i)
      {
        m_reward_objects[i].Value = null;
        m_reward_amounts[i].Value = 0;
        m_reward_rarity_values[i].Value = 0;
        m_reward_texts[i].Value = string.Empty;
      }
      else
      {
        GameObject rewardObject = rewards[i].Reward.gameObject;
        // The reward object is moved to the origin of its parent before it is handed to the
        // display.
        rewardObject.transform.localPosition = MathHelper.VECTOR3_ZERO;
        m_reward_objects[i].Value = rewardObject;
        m_reward_amounts[i].Value = rewards[i].NumToSpawn;
        m_reward_rarity_values[i].Value = (int)rewards[i].Rarity;
        // With NumToSpawn 3 and DisplayName "Gem" this gives "3 Gems"; with 1 (or 0) it gives just
        // "Gem".
        m_reward_texts[i].Value = $"{(rewards[i].NumToSpawn > 1 ? rewards[i].NumToSpawn.ToString() + " " : string.Empty)}{rewards[i].DisplayName}{(rewards[i].NumToSpawn > 1 ? "s" : string.Empty)}";

        // Ends as min(rewards.Count, 5); any rewards after the fifth are ignored.
        m_current_num_rewards = i + 1;
      }
    }
  }

  /* -----  Callbacks  -----*/

  private void on_back_button_clicked(int index, GameObject button)
  {
    on_claim_reward_back_button_clicked_event?.Invoke(m_current_chest.Source, m_current_chest.ChestType);
  }

  ///
  /// This method is called when the open button is clicked, and gets the animations ready to play.
  ///
  /// @param index.
  /// @param GameObject button.
  ///
  public void on_open_box_clicked(int index, GameObject button)
  {
    // Repeat presses do nothing until set_values resets the flag.
    if (m_box_open_started) return;

    m_box_open_started = true;
    m_back_button_enabled.Value = false;
    m_tap_to_open_enabled.Value = false;
    on_open_chest_clicked_event?.Invoke(m_current_chest.Source, m_current_chest.ChestType);

    m_chest_animation_clip.Value = m_chest_open_animation.name;

    // The clip matches the reward count, e.g. three rewards play m_open_animation_clips[2].
    m_open_animation.Play(m_open_animation_clips[m_current_num_rewards - 1].name, PlayMode.StopAll);
    MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.ScratchOffLowLevelChestOpen, 0f, 1f, false, false, 1f);

    // The opened flag is set only after the clip's length has passed, which is what starts the
    // claim idle timer in Update.
    GameHelper.wait_to_call(this, () => { m_box_opened.Value = true; }, m_open_animation_clips[m_current_num_rewards - 1].length, false);
  }

  private void on_claim_rewards_button_clicked(int index, GameObject button)
  {
    on_claim_rewards_clicked_event?.Invoke(m_current_chest.Source, m_current_chest.ChestType);
  }

  public bool on_hardware_back_pressed()
  {
    if (m_back_button_enabled.Value)
    {
      // Unlike the on-screen back button, the hardware back path closes the dialog itself before
      // raising the event; returning true reports the press as handled.
      MonoBehaviourSingleton<DialogManager>.Instance.close(gameObject);
      on_claim_reward_back_button_clicked_event?.Invoke(m_current_chest.Source, m_current_chest.ChestType);
      return true;
    }

    return false;
  }

  /* -----  Update  -----*/

  private void Update()
  {
    // Before opening, the open timer runs; during the open clip neither timer advances; after the
    // clip ends, the claim timer runs.
    if (!m_box_open_started)
    {
      m_time_since_display += Time.deltaTime;
      if (m_time_since_display >= m_tap_to_open_idle_time)
      {
        m_tap_to_open_enabled.Value = true;
        m_time_since_display = 0.0f;
      }
    }
    else if (m_box_opened.Value)
    {
      m_time_since_display += Time.deltaTime;

      if (m_time_since_display >= m_tap_to_claim_idle_time)
      {
        m_tap_to_claim_enabled.Value = true;
        m_time_since_display = 0.0f;
      }
    }
  }
}

// DictionaryMachineRewards Class.
//
// This Dictionary just maps a machine to a reward prefab type.
[Serializable]
public class DictionaryMachineRewards : UnitySerializableDictionary<MachineNames, GameObject>
{ }
