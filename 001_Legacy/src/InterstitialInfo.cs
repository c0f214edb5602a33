using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers the child interstitial placements by name and tracks the global cooldown and
/// frequency-cap state across all of them.
/// </summary>
public class InterstitialInfo : MonoBehaviourSingleton<InterstitialInfo>
{
	/// <summary>
	/// Static, so it links the show request to the later displayed event even across instances.
	/// </summary>
	private static string s_last_placement_shown = string.Empty;
	
	// Created as a member to allow modification for testing
	private Dictionary<string, Interstitial> m_interstitial_placements = new Dictionary<string, Interstitial>();
	
	public static TimeSpan GlobalCooldown { get; private set; }
	public static int GlobalFrequencyCapTimesShown { get; private set; }
	public static TimeSpan GlobalFrequencyCapTimeBlock { get; private set; }
	public static int GlobalFrequencyCap { get; private set; }

	/// <summary>
	/// For debug management only; all other interactions should place requests through Get_Placement
	/// </summary>
	public Dictionary<string, Interstitial> InterstitialPlacements
	{
		get
		{
			return m_interstitial_placements;
		}
	}

	// Awake Override
	private void Awake()
	{
		// Assigns the singleton in Awake so other scripts can reach it before init runs.
		MonoBehaviourSingleton<InterstitialInfo>.Instance = this;
	}

	public void init()
	{
		GlobalCooldown = TimeSpan.FromMinutes(((ABVariable<float>)ABVariables.GLOBAL_INTERSTITIAL_COOLDOWN).Value);
		GlobalFrequencyCap = ((ABVariable<int>)ABVariables.GLOBAL_FREQUENCY_CAP_LIMIT).Value;
		GlobalFrequencyCapTimeBlock = TimeSpan.FromMinutes(((ABVariable<float>)ABVariables.GLOBAL_FREQUENCY_CAP_TIME).Value);
		// Restores the shown count so the cap survives a restart within the time block.
		GlobalFrequencyCapTimesShown = SaveSystemHelper.get_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.FrequencyCapTimesShown), 0);
		
		AdSystem.OnInterstitialDisplayedEvent += on_interstitial_displayed_listener;
		
		// Includes inactive children, so disabled placement objects are still registered.
		Interstitial[] components = GetComponentsInChildren<Interstitial>(true);
		
		if(CollectionExtensions.is_null_or_empty<Interstitial>(components))
		{
		}
		
		for(int i=0; i<components.Length; ++i)
		{
			components[i].init();
			// Duplicate placement names make Add throw, which stops init partway through.
			m_interstitial_placements.Add(components[i].Name, components[i]);
		}
	}

	/// <summary>
	///	Gets the all interstitials 
	/// </summary>
	/// <returns>The all interstitials </returns>
	public Dictionary<string, Interstitial> get_all_placements()
	{
		return m_interstitial_placements;
	}
    
	/// <summary>
	/// Get the specified Interstitial object by its placement name.
	/// </summary>
	/// <returns>The interstitial.</returns>
	/// <param name="placement_name">Placement name.</param>
	public Interstitial get_placement(string placement_name)
	{
		// Unknown names return null instead of throwing.
		if(m_interstitial_placements.ContainsKey(placement_name))
		{
			return m_interstitial_placements[placement_name];
		}
		
		return null;
	}
	
	/// <summary>
	/// Gets the placement alias for the requested interstitial
	/// </summary>
	/// <returns>The placement alias.</returns>
	public string get_placement_alias(string placement_name)
	{
		if(m_interstitial_placements.ContainsKey(placement_name))
		{
			return m_interstitial_placements[placement_name].PlacementID;
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="InterstitialInfo"/> placement available.
	/// Placement logic is not managed by the Ad System and are subject to additional limitations,
	/// as set by time-based delays or external flags preventing placement.
	/// </summary>
	/// <value><c>true</c> if placement available; otherwise, <c>false</c>.</value>
	public bool placement_available(string placement_name)
	{
		if(m_interstitial_placements.ContainsKey(placement_name))
		{
			return m_interstitial_placements[placement_name].can_show_interstitial();
		}
		return false;
	}

	/// <summary>
	/// Called by the Ad System when determining if an interstitial was successfully started				
	/// </summary> 
	public void interstitial_shown(string placement_name)
	{
		// Unknown names are ignored, so a later displayed event is not attributed to them.
		if(!m_interstitial_placements.ContainsKey(placement_name))
		{
			return;
		}

		s_last_placement_shown = placement_name;
	}

	/// <summary>
	/// Used to consume the OnInterstitialDisplayed event from the native ad system.
	/// This means the interstitial was shown, not just requested to be shown.
	/// </summary>
	private void on_interstitial_displayed_listener(string provider, string placement)
	{
		// A displayed event without a matching show request changes no global state.
		if(string.IsNullOrEmpty(s_last_placement_shown))
		{
			return;
		}
		
		// Save this event
		
		TimeUtility.save_date_with_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.GlobalLastDisplayTime), DateTime.Now);
		
		// The default value places a missing block start exactly at the block boundary, so the
		// first show falls into the else branch and starts a new block.
		DateTime last_frequency_cap_shown_date = TimeUtility.get_date_from_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.FrequencyCapDisplayTime), DateTime.Now.Subtract(GlobalFrequencyCapTimeBlock));

		// if the frequency cap counter hasn't reset, increment
		if(DateTime.Now.Subtract(last_frequency_cap_shown_date) < GlobalFrequencyCapTimeBlock)
		{
			// Example: a 60-minute block starting at 10:00 counts every show up to 11:00; the
			// first show after that restarts the count at 1.
			GlobalFrequencyCapTimesShown++;
		}
		else
		{
			// reset the counter and reset count
			TimeUtility.save_date_with_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.FrequencyCapDisplayTime), DateTime.Now);
			GlobalFrequencyCapTimesShown = 1;
		}
		
		SaveSystemHelper.set_int(GameSaveKeys.get_save_key(GameSaveKeys.Ids.FrequencyCapTimesShown), GlobalFrequencyCapTimesShown);
		
		// Mark the last placement shown
		m_interstitial_placements[s_last_placement_shown].shown();
		
		// Invalidate the last shown placement
		s_last_placement_shown = string.Empty;
	}
}
