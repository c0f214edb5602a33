/*
 * Holds colour and anchor overrides, each keyed by a screen name and an override name, set in the
 * inspector or added at run time. set_active walks both lists and, for each entry, sets or clears
 * the value the manager publishes under those two names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI overrides that belong to one thing (such as a seasonal event): set_active(true) applies
/// them all through the UIOverrideManager, set_active(false) clears them.
/// </summary>
public class UIOverrideSettings : MonoBehaviour
{
	[Serializable]
	private class ColorOverride
	{
		public string ScreenName;
		public string OverrideName;
		public Color Color;
	}

	[Serializable]
	private class AnchorOverride
	{
		public string ScreenName;
		public string OverrideName;
		public GameObject Anchor;
	}

	[SerializeField]
	private List<ColorOverride> m_color_overrides = new List<ColorOverride>();
	[SerializeField]
	private List<AnchorOverride> m_anchor_overrides = new List<AnchorOverride>();

	/// <summary>
	/// Only records the entry; it takes effect at the next set_active(true).
	/// </summary>
	public void add_color_override_type(string screen_name, string override_name, Color color)
	{
		m_color_overrides.Add(new ColorOverride { ScreenName = screen_name, OverrideName = override_name, Color = color });
	}

	public void add_anchor_type(string screen_name, string override_name, GameObject anchor)
	{
		m_anchor_overrides.Add(new AnchorOverride { ScreenName = screen_name, OverrideName = override_name, Anchor = anchor });
	}

	public void set_active(bool active, UIOverrideManager manager = null)
	{
		// Without a manager given, the asset loaded by UIOverrideManager.Instance is used.
		if (manager == null)
		{
			manager = UIOverrideManager.Instance;
		}
		foreach (ColorOverride color_override in m_color_overrides)
		{
			if (active)
			{
				manager.set_color(color_override.ScreenName, color_override.OverrideName, color_override.Color);
			}
			else
			{
				// Clearing goes through get_named_value, so an override never set still gets its
				// registry value made, left null.
				manager.clear_color(color_override.ScreenName, color_override.OverrideName);
			}
		}
		foreach (AnchorOverride anchor_override in m_anchor_overrides)
		{
			if (active)
			{
				manager.set_object(anchor_override.ScreenName, anchor_override.OverrideName, anchor_override.Anchor);
			}
			else
			{
				// An anchor clears by setting its object to null through set_object.
				manager.clear_object(anchor_override.ScreenName, anchor_override.OverrideName);
			}
		}
	}
}
