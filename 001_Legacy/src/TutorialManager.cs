/*
 * Queues tutorial prompts and shows them one at a time. add_tutorial enqueues a prompt unless it
 * was already shown, and show_tutorial marks it ready and starts the processing coroutine. That
 * coroutine waits until the prompt and player are ready, then loads the prompt's resource and
 * applies its side effects, such as pausing or disabling popups, ads and hardware buttons.
 * Dismissal by button callback, back button or direct call undoes those effects, records the
 * prompt as shown and runs its callback. init must run first, since it creates the queue and the
 * shown list.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviourSingleton<TutorialManager>, ICallbackRegistry
{
	private const float SHOW_NEXT_TUTORIAL_DELAY = 0.10f;
	
	public static bool TutorialsEnabled { get; set; }
	public static bool IgnorePlayerRedirects { get; set; }
	
	public bool IsTutorialShowing { get { return m_tutorial_object != null; } }
	
	public TutorialPrompt CurrentTutorial
	{
		get { return m_current_tutorial; }
	}
	
	public int NumPendingTutorials
	{
		get { return m_tutorial_prompts.Count; }
	}
	
	private Queue<TutorialPrompt> m_tutorial_prompts;
	private TutorialPrompt m_current_tutorial;
	private bool m_coroutine_running = false;
	private YieldInstruction m_yield_wait;
	private CallbackRegistry m_callbacks = new CallbackRegistry();
	private GameObject m_tutorial_object = null;
	/// <summary>
	/// Shown resource ids for prompts without a save key, held only in memory by this instance.
	/// </summary>
	private List<ResourceID> m_shown_tutorial_ids;
	
	private void Awake()
	{
		MonoBehaviourSingleton<TutorialManager>.Instance = this;
	}
	
	public void init()
	{
		StopwatchHelper.Start(string.Empty);
		m_tutorial_prompts = new Queue<TutorialPrompt>();
		m_shown_tutorial_ids = new List<ResourceID>();
		m_yield_wait = new WaitForSeconds(SHOW_NEXT_TUTORIAL_DELAY);
		
		m_callbacks.register_callback("ButtonClicked", new CallbackRegistryDelegate(button_clicked));
		// Removing the handler before adding it keeps a repeated init from subscribing it twice.
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.on_hardware_back_button_up_event -= hardware_back_button_up;
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.on_hardware_back_button_up_event += hardware_back_button_up;
		TutorialsEnabled = true;
		StopwatchHelper.Stop(string.Empty);
	}
	
	public void add_tutorial(TutorialPrompt tutorial, Action on_tutorial_dismissed_callback = null)
	{
		if (!TutorialsEnabled)
		{
			return;
		}
		
		// The callback is stored even when the prompt is not queued because it was already shown.
		tutorial.on_dismiss_callback = on_tutorial_dismissed_callback;
		if (!get_has_been_shown(tutorial))
		{
			m_tutorial_prompts.Enqueue(tutorial);
		}
	}
	
	public void show_tutorial(TutorialPrompt tutorial)
	{
		if (!TutorialsEnabled)
		{
			return;
		}
		
		// Only prompts already queued by add_tutorial get shown; this just flags readiness and
		// starts the loop if it is idle.
		tutorial.ShowIfReady = true;
		
		if (!m_coroutine_running)
		{
			StartCoroutine(process_tutorial_prompts());
		}
	}
	
	private bool IsPlayerReadyForTutorial
	{
		get
		{
			if (Platforms.IsJackpot)
			{
				if (MonoBehaviourSingleton<JackpotCameraAnimation>.Instance.IsViewingSlotMachine ||
					MonoBehaviourSingleton<JackpotCameraAnimation>.Instance.IsAnimating ||
					MonoBehaviourSingleton<JackpotPlaque>.Instance.IsPlaying)
				{
					return false;
				}
			}
			
			if (IgnorePlayerRedirects)
			{
				return false;
			}
			
			if (MonoBehaviourSingleton<IncentiveManager>.Instance.IsVideoLoadingScreenDisplayed)
			{
				return false;
			}

			// Prompts marked for the main screen wait until the main screen is current, no dialogs
			// are open and the screen is not locked.
			if (m_current_tutorial != null && m_current_tutorial.MainScreenNoDialogsOnly)
			{
				if (Menus.CurrentScreen != ScreenType.Main || MonoBehaviourSingleton<DialogManager>.Instance.NumDialogs > 0 || Menus.IsScreenLocked)
				{
					return false;
				}
			}
			
			return true;
		}
	}
	
	private IEnumerator process_tutorial_prompts()
	{
		m_coroutine_running = true;
		
		// The loop runs while prompts remain queued. While one is on screen, it keeps polling
		// every delay until dismissal clears the current prompt.
		while (m_tutorial_prompts.Count > 0)
		{
			if (m_current_tutorial == null)
			{
				m_current_tutorial = m_tutorial_prompts.Dequeue();
			}
			
			if (m_current_tutorial == null)
			{
				continue;
			}
			
			// No reason to keep this one around.
			if (!m_current_tutorial.ResourceId.IsValid)
			{
				m_current_tutorial = null;
				continue;
			}
			
			// Wait until we're ready
			while (m_current_tutorial != null && !m_current_tutorial.ShowIfReady || !IsPlayerReadyForTutorial)
			{
				yield return m_yield_wait;
			}
			
			// Check if the tutorial was dismissed while we were waiting
			if (m_current_tutorial == null)
			{
				continue;
			}
				
			// Make sure we haven't shown it since we were added, in case we were added more than once (ex: multiple popups created by the same system)
			if (get_has_been_shown(m_current_tutorial))
			{
				m_current_tutorial = null;
				continue;
			}
			
			if (m_tutorial_object == null)
			{
				load_and_display_tutorial_resource();
			}
			
			// This wait uses scaled time, so after a pausing prompt sets the time scale to 0, the
			// loop stalls until dismissal restores game speed.
			yield return m_yield_wait;
		}
		
		m_coroutine_running = false;
	}
	
	private void load_and_display_tutorial_resource()
	{
		if (m_current_tutorial.ClearAndDisablePopups)
		{
			MonoBehaviourSingleton<PopupManager>.Instance.disable_popups();
		}
		if (m_current_tutorial.TurnOffAdsWhileShown)
		{
			MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.disable_banner();
		}
		if (m_current_tutorial.Pause)
		{
			UnityEngine.Time.timeScale = 0.0f;
		}
		if (!m_current_tutorial.AllowHardwareButtonsWhenShown)
		{
			MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.AreHardwareButtonsEnabled = false;
		}
		
		// The tutorial object is created under this manager's transform; IsTutorialShowing stays
		// true until it is destroyed here.
		m_tutorial_object = MonoBehaviourSingleton<ResourceManager>.Instance.create(m_current_tutorial.ResourceId, transform, false);
		m_tutorial_object.SetActive(true);
	}
	
	public void dismiss_current_tutorial()
	{
		if (m_tutorial_object != null)
		{
			// The object may have deactived itself...
			m_tutorial_object.SetActive(false);
			Destroy(m_tutorial_object);
			m_tutorial_object = null;
		}
		
		if (m_current_tutorial != null)
		{
			MonoBehaviourSingleton<ResourceManager>.Instance.unload_unused_assets_next_frame();
			// Recording the prompt as shown keeps later queued copies of the same prompt from
			// displaying.
			set_has_been_shown(m_current_tutorial, true);
			
			if (m_current_tutorial.Pause)
			{
				GameSpeed.resume_default_game_speed();
			}
			
			if (m_current_tutorial.ClearAndDisablePopups)
			{
				MonoBehaviourSingleton<PopupManager>.Instance.enable_popups(false);
			}
			if (m_current_tutorial.TurnOffAdsWhileShown)
			{
				MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.enable_banner(false);
			}
			if (!m_current_tutorial.AllowHardwareButtonsWhenShown)
			{
				MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.AreHardwareButtonsEnabled = true;
			}
			
			Action callback_action = m_current_tutorial.on_dismiss_callback;
			// Clearing the current prompt before the callback lets the callback queue or show
			// another prompt without this one still counting as current.
			m_current_tutorial = null;
			
			if (callback_action != null)
			{
				callback_action();
			}
		}
	}
	
	public void dismiss_all_tutorials()
	{
		// Queued prompts are dropped first, so none is picked up after the current one is
		// dismissed.
		m_tutorial_prompts.Clear();
		if (IsTutorialShowing)
		{
			dismiss_current_tutorial();
		}
	}
	
	public bool get_has_been_shown(TutorialPrompt tutorial)
	{
		// A null or invalid prompt counts as not shown. Prompts with a save key are looked up in
		// saved data; others are looked up in the in-memory id list.
		if (tutorial == null || !tutorial.ResourceId.IsValid)
		{
			return false;
		}
		
		// Games that use TutorialPrompt with manually specified save keys.
		if (!string.IsNullOrEmpty(tutorial.SaveKey))
		{
			return SaveSystemHelper.load_bool(tutorial.SaveKey, false);
		}
		
		return m_shown_tutorial_ids.Contains(tutorial.ResourceId);
	}

	public void set_has_been_shown(TutorialPrompt tutorial, bool value = true)
	{
		if (tutorial == null || !tutorial.ResourceId.IsValid)
		{
			return;
		}
		
		// Games that use TutorialPrompt with manually specified save keys.
		if (!string.IsNullOrEmpty(tutorial.SaveKey))
		{
			SaveSystemHelper.save_bool(tutorial.SaveKey, value);
		}
		else
		{
			// If this changes to false, remove it from the list.
			if (value)
			{
				m_shown_tutorial_ids.Add(tutorial.ResourceId);
			}
			else if (m_shown_tutorial_ids.Contains(tutorial.ResourceId))
			{
				m_shown_tutorial_ids.Remove(tutorial.ResourceId);
			}
		}
		
		// Marking a prompt shown also flags it ready.
		if (value)
		{
			tutorial.ShowIfReady = true;		
		}
	}
	
	public void hardware_back_button_up()
	{
		dismiss_current_tutorial();
	}
	
	private void button_clicked(int index, GameObject button)
	{
		dismiss_current_tutorial();
	}
	
	private void OnDestroy()
	{
		StopAllCoroutines();
		m_coroutine_running = false;
	}
	
	// ICallbackRegistry implementation
	void ICallbackRegistry.register_callback(string name, CallbackRegistryDelegate callback)
	{
		m_callbacks.register_callback(name, callback);
	}
	
	/// <summary>
	/// Lets UI inside the tutorial call ButtonClicked through this manager, which dismisses the
	/// current tutorial.
	/// </summary>
	bool ICallbackRegistry.call(string name, int index, GameObject game_object)
	{
		return m_callbacks.call(name, index, game_object);
	}
}
