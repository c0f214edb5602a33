/*
 * Shows the slots mini game's reward. play_reward_animation fills the amount named value,
 * activates the single icon whose identifier matches, copies that icon's name into the label and
 * plays the animation, whose clip length get_reward_animation_time reports. init stores the owning
 * MiniGameSlots and hides every icon. The back button callback registered in Awake calls that
 * owner's hide_game.
 */
using System;
using UnityEngine;

/// <summary>
/// HUD of the slots mini game.
/// </summary>
public class MiniGameSlotsHUD : MonoBehaviour, ICallbackRegistry
{
    #region Public Methods

    public void init(MiniGameSlots mini_game_slots)
    {
        m_mini_game_slots = mini_game_slots;

        for (int i = 0; i < m_reward_icons.Length; i++)
        {
            m_reward_icons[i].m_reward_icon_gameobject.SetActive(false);
        }
    }

    public void play_reward_animation(string reward_identifier, int reward_amount)
    {
        // Amounts of 1 or less show no number: 1 gives an empty string, and 3 gives "3".
        m_reward_amount.Value = (reward_amount <= 1) ? string.Empty : reward_amount.ToString();

        // If no identifier matches, every icon is hidden and the label keeps its previous text; if
        // several match, the last one's name wins.
        for (int i = 0; i < m_reward_icons.Length; i++)
        {
            bool is_correct_icon = m_reward_icons[i].m_reward_identifier == reward_identifier;
            m_reward_icons[i].m_reward_icon_gameobject.SetActive(is_correct_icon);

            if (is_correct_icon)
            {
                m_reward_label.text = m_reward_icons[i].m_reward_name;
            }
        }

        m_reward_animation.Play();
    }

    public float get_reward_animation_time()
    {
        // Length of the animation's default clip, which is the clip that Play() above starts.
        return m_reward_animation.clip.length;
    }

    #endregion Public Methods


    #region Private Methods

    /// <summary>
    /// Reached through ICallbackRegistry.call under the name registered in Awake; relies on init
    /// having set m_mini_game_slots.
    /// </summary>
    private void on_back_button_clicked_listener(int index, GameObject button)
    {
        // Start Dismissing game
        m_mini_game_slots.hide_game();
    }

    #endregion Private Methods


    #region Inspector Variables

    [SerializeField]
    private Animation m_reward_animation = null;

    [SerializeField]
    private UILabel m_reward_label = null;

    [SerializeField]
    private RewardIconDefinition[] m_reward_icons = new RewardIconDefinition[0];

    [Serializable]
    private class RewardIconDefinition
    {
        #region Public Variables

        public GameObject m_reward_icon_gameobject = null;
        public string m_reward_identifier = string.Empty;
        public string m_reward_name = string.Empty;

        #endregion Public Variables
    }

    #endregion Inspector Variables


    #region Private Variables

    private MiniGameSlots m_mini_game_slots = null;

    #endregion Private Variables

    protected NamedValueString m_reward_amount;

    #region Class Internal methods

    void Awake()
    {
        (this as ICallbackRegistry).register_callback("OnBackButtonClicked", on_back_button_clicked_listener);

        // Registered under MiniGameSlotsHUD.RewardAmount; this is the value that
        // play_reward_animation writes.
        m_reward_amount = NamedValueRegistry.Root.set_string("MiniGameSlotsHUD.RewardAmount", string.Empty);
    }

    /// <summary>
    /// Calls to this method are removed at compile time unless DEBUG or UNITY_EDITOR is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void validity_checks()
    {
        if (m_reward_animation == null)
        {
            DebugUtility.LogWarning("m_animation is NULL!");
        }

        if (m_reward_icons.Length <= 0)
        {
            DebugUtility.LogWarning("icons array was not assigned");
        }
        else
        {
            for (int i = 0; i < m_reward_icons.Length; i++)
            {
                if (m_reward_icons[i].m_reward_icon_gameobject == null)
                {
                    DebugUtility.LogWarning("a gameobject wasn't set in the i-th icon!");
                }
            }
        }

        if (m_reward_label == null)
        {
            DebugUtility.LogWarning("m_reward_label is NULL!");
        }
    }

    /// <summary>
    /// Holds the name-to-delegate map behind both explicit interface methods below.
    /// </summary>
    private CallbackRegistry m_callbacks = new CallbackRegistry();

    #region ICallbackRegistry implementation

    bool ICallbackRegistry.call(string name, int index, GameObject game_object)
    {
        return m_callbacks.call(name, index, game_object);
    }
    void ICallbackRegistry.register_callback(string name, CallbackRegistryDelegate callback)
    {
        m_callbacks.register_callback(name, callback);
    }
    #endregion
    #endregion
}
