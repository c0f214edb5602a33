/*
 * Wraps the static CrossPromo system for a single placement, the toaster, and keeps it informed of
 * the player's level. init must run once before the other calls: it registers the placement, seeds
 * the current level from Progression, and subscribes to level changes and bonus button dismissals.
 * After that, the getters read readiness, package name and the downloaded texture, and both
 * increment_impression_count and a dismissed promo button raise the impression count by one.
 */
using UnityEngine;
using CrossPromotionSystem;

/// <summary>
/// Class that uses the cross promotion system for the toaster placement.
/// </summary>
public class CrossPromoManager : Singleton<CrossPromoManager>
{
	public const string TOASTER_BUTTON_IDENTIFIER = "CrossPromo";

	/// <summary>
	/// This constant string specifies the campaign string.
	/// </summary>
	public const string TOASTER_PROMO_CAMPAIGN_PLACEMENT = "toaster";

	public CrossPromoManager()
	{	
	}

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public void init()
	{
		StopwatchHelper.Start(string.Empty);

		Progression.on_level_change_event += on_level_change_listener;

		BonusItemSlideInButtonsManager.on_bonus_button_dismissed += on_bonus_button_dismissed_listener;
		
		CrossPromo.setup(new string[] { TOASTER_PROMO_CAMPAIGN_PLACEMENT });
		// Seeded here because the level-change listener only reports later changes.
		CrossPromo.progression_level = MonoBehaviourSingleton<Progression>.Instance.CurrentLevel;
		
		StopwatchHelper.Stop(string.Empty);
	}

	public bool is_promo_available()
	{
		return CrossPromo.IsCrossPromotionReady;
	}

	public string get_current_toaster_package_name()
	{
		return CrossPromo.PackageName;
	}

	public Texture get_current_toaster_texture()
	{
		Texture texture = null;
		// TryGetValue leaves texture null when nothing has been downloaded for the toaster
		// placement, so callers receive null.
		CrossPromo.DownloadedTextures.TryGetValue(TOASTER_PROMO_CAMPAIGN_PLACEMENT, out texture);
		return texture;
	}

	public void open_current_toaster_url()
	{
		CrossPromo.redirect_to_target_url(TOASTER_PROMO_CAMPAIGN_PLACEMENT);
	}

	public void increment_impression_count()
	{
		CrossPromo.increase_campaign_impression_count(1);
	}

	private void on_level_change_listener(int current_level, int previous_level)
	{
		CrossPromo.progression_level = current_level;
	}

	private void on_bonus_button_dismissed_listener(string identifier)
	{
		// Uses Contains rather than equality, so any identifier that includes "CrossPromo" counts
		// as the promo button.
		if(identifier.Contains(TOASTER_BUTTON_IDENTIFIER))
		{
			CrossPromo.increase_campaign_impression_count(1);
		}
	}

	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void DEBUG_clear_cross_promo_files()
	{
	}

	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void DEBUG_reset_waterfall()
	{
		CrossPromo.reset_campaign_waterfall();
	}
}
