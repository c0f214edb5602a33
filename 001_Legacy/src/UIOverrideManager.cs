using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides a screen's look for a while (a seasonal event's colours, anchors to move widgets to).
/// Each override is a named value in the root registry, "UIOverride.screen.type.name", that the
/// screen's bindings follow: null until an override is set, and null again once it is cleared.
/// </summary>
public class UIOverrideManager : ScriptableObject
{
	public enum UIOverrideType
	{
		Anchor,
		Color
	}

	private const string RESOURCE_PATH = "UIOverrideManager";

	private static UIOverrideManager s_instance = null;

	private readonly Dictionary<string, NamedValueBase> m_values = new Dictionary<string, NamedValueBase>();

	public static UIOverrideManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = Resources.Load(RESOURCE_PATH, typeof(UIOverrideManager)) as UIOverrideManager;
			}
			return s_instance;
		}
	}

	public void init()
	{
		m_values.Clear();
	}

	/// <summary>
	/// Clears every override made since init, so no screen keeps one.
	/// </summary>
	public void shutdown()
	{
		foreach (NamedValueBase value in m_values.Values)
		{
			if (value is NamedValueObject)
			{
				((NamedValueObject)value).Value = null;
			}
			else
			{
				((NamedValue<ComparableColor>)value).Value = null;
			}
		}
		m_values.Clear();
	}

	/// <summary>
	/// The value an override is published in, made the first time it is asked for: a
	/// NamedValueObject for an anchor, a NamedValue of ComparableColor for a colour.
	/// </summary>
	public NamedValueBase get_named_value(string screen_name, UIOverrideType type, string override_name)
	{
		string name = string.Format("UIOverride.{0}.{1}.{2}", screen_name, type, override_name);
		NamedValueBase value;
		if (!m_values.TryGetValue(name, out value))
		{
			value = type == UIOverrideType.Anchor ? NamedValueRegistry.Root.set_object(name) : (NamedValueBase)NamedValueRegistry.Root.set_named_value<ComparableColor>(name);
			m_values.Add(name, value);
		}
		return value;
	}

	public void set_color(string screen_name, string override_name, Color color)
	{
		((NamedValue<ComparableColor>)get_named_value(screen_name, UIOverrideType.Color, override_name)).Value = new ComparableColor(color);
	}

	public void clear_color(string screen_name, string override_name)
	{
		((NamedValue<ComparableColor>)get_named_value(screen_name, UIOverrideType.Color, override_name)).Value = null;
	}

	public void set_object(string screen_name, string override_name, GameObject anchor)
	{
		((NamedValueObject)get_named_value(screen_name, UIOverrideType.Anchor, override_name)).Value = anchor;
	}

	public void clear_object(string screen_name, string override_name)
	{
		set_object(screen_name, override_name, null);
	}
}
