using System;
using System.Collections.Generic;

/// <summary>
/// One level of the debug widget's menu: its rows in order, each a label and, for a row that does
/// something, the action it runs. The menu is made by a function that builds it again to refresh
/// its labels: every refresh_seconds while it shows (0 for never), and after a row is chosen when
/// refresh_on_choose.
/// </summary>
public class FunctionMenu
{
	public struct Item
	{
		public string Label;
		public Action Action;
	}

	private readonly List<Item> m_items = new List<Item>();

	public FunctionMenu(Action build_function, float refresh_seconds = 0f, bool refresh_on_choose = true)
	{
		BuildFunction = build_function;
		RefreshSeconds = refresh_seconds;
		RefreshOnChoose = refresh_on_choose;
	}

	public Action BuildFunction { get; private set; }

	public float RefreshSeconds { get; private set; }

	public bool RefreshOnChoose { get; private set; }

	public IList<Item> Items
	{
		get { return m_items.AsReadOnly(); }
	}

	public void insert(string label)
	{
		insert(label, null);
	}

	public void insert(string label, Action action)
	{
		m_items.Add(new Item { Label = label, Action = action });
	}
}
