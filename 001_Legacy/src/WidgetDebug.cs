using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The debug widget: only a development build has it. init builds its main menu (create_main_menu,
/// which a game's own widget fills). The open key shows the menu; a row chosen runs its action (a
/// row that opens a sub-menu opens it above), and the back key closes a level, the main menu last.
/// The menu is kept as the stack of its levels (nothing is drawn), which the keys and a chosen row
/// drive: the arrow keys move the selection and the return key chooses it.
/// </summary>
public class WidgetDebug : MonoBehaviourSingleton<WidgetDebug>
{
	[SerializeField]
	private KeyCode m_open_key = KeyCode.D;

	private readonly List<FunctionMenu> m_menus = new List<FunctionMenu>();
	private bool m_is_rebuilding;
	private float m_seconds_to_refresh;

	public bool IsOpen { get; private set; }

	public float MenuSize { get; private set; } = 1f;

	public int SelectedIndex { get; private set; }

	public FunctionMenu CurrentMenu
	{
		get { return m_menus.Count > 0 ? m_menus[m_menus.Count - 1] : null; }
	}

	public int MenuDepth
	{
		get { return m_menus.Count; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		enabled = Debug.isDebugBuild;
		if (enabled)
		{
			m_menus.Clear();
			create_main_menu();
		}
	}

	/// <summary>
	/// Builds the widget's main menu; the base widget has none.
	/// </summary>
	protected virtual void create_main_menu()
	{
		IsOpen = false;
	}

	/// <summary>
	/// Shows the menu: above the current level when it opens a new one, else in the current
	/// level's place. A menu built again to refresh always takes its own place.
	/// </summary>
	protected void open_sub_menu(FunctionMenu menu, bool opens_level)
	{
		if ((m_is_rebuilding || !opens_level) && m_menus.Count > 0)
		{
			m_menus[m_menus.Count - 1] = menu;
		}
		else
		{
			m_menus.Add(menu);
			SelectedIndex = 0;
		}
		SelectedIndex = Mathf.Clamp(SelectedIndex, 0, Mathf.Max(0, menu.Items.Count - 1));
		m_seconds_to_refresh = menu.RefreshSeconds;
	}

	/// <summary>
	/// The current level is built again, so its rows show the values as they are now.
	/// </summary>
	protected void refresh_menu()
	{
		FunctionMenu menu = CurrentMenu;
		if (menu == null || menu.BuildFunction == null)
		{
			return;
		}
		m_is_rebuilding = true;
		try
		{
			menu.BuildFunction();
		}
		finally
		{
			m_is_rebuilding = false;
		}
	}

	/// <summary>
	/// The widget closes, back at its main menu for the next time it opens.
	/// </summary>
	protected void close_menu()
	{
		IsOpen = false;
		if (m_menus.Count > 1)
		{
			m_menus.RemoveRange(1, m_menus.Count - 1);
		}
		SelectedIndex = 0;
	}

	protected void set_menu_size(float size)
	{
		MenuSize = size;
	}

	/// <summary>
	/// The row at index is chosen, as a tap on it: its action runs, and a level still showing
	/// afterwards is refreshed when it asks to be.
	/// </summary>
	public void choose(int index)
	{
		FunctionMenu menu = CurrentMenu;
		if (!IsOpen || menu == null || index < 0 || index >= menu.Items.Count || menu.Items[index].Action == null)
		{
			return;
		}
		SelectedIndex = index;
		menu.Items[index].Action();
		if (IsOpen && CurrentMenu == menu && menu.RefreshOnChoose)
		{
			refresh_menu();
		}
	}

	/// <summary>
	/// The back key: the current level closes, and from the main menu the widget closes.
	/// </summary>
	public void back()
	{
		if (m_menus.Count > 1)
		{
			m_menus.RemoveAt(m_menus.Count - 1);
			SelectedIndex = 0;
			refresh_menu();
		}
		else
		{
			close_menu();
		}
	}

	protected virtual void Update()
	{
		if (!IsOpen)
		{
			if (Input.GetKeyDown(m_open_key) && CurrentMenu != null)
			{
				IsOpen = true;
				refresh_menu();
			}
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			back();
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			SelectedIndex = Mathf.Min(SelectedIndex + 1, Mathf.Max(0, CurrentMenu.Items.Count - 1));
		}
		else if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			SelectedIndex = Mathf.Max(SelectedIndex - 1, 0);
		}
		else if (Input.GetKeyDown(KeyCode.Return))
		{
			choose(SelectedIndex);
		}
		else if (CurrentMenu.RefreshSeconds > 0f)
		{
			m_seconds_to_refresh -= Time.unscaledDeltaTime;
			if (m_seconds_to_refresh <= 0f)
			{
				refresh_menu();
			}
		}
	}
}
