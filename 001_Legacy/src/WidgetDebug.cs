using UnityEngine;

/// <summary>
/// The debug widget: only a development build has it. init builds its menu (create_main_menu, which
/// a game's own widget fills); it opens with the debug key and closes with the back key.
/// </summary>
public class WidgetDebug : MonoBehaviourSingleton<WidgetDebug>
{
	[SerializeField]
	private KeyCode m_open_key = KeyCode.D;

	public bool IsOpen { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		enabled = Debug.isDebugBuild;
		if (enabled)
		{
			create_main_menu();
		}
	}

	/// <summary>
	/// Builds the widget's menu; the base widget has only the open and close keys.
	/// </summary>
	protected virtual void create_main_menu()
	{
		IsOpen = false;
	}

	protected virtual void Update()
	{
		if (!IsOpen && Input.GetKeyDown(m_open_key))
		{
			IsOpen = true;
		}
		else if (IsOpen && Input.GetKeyDown(KeyCode.Escape))
		{
			IsOpen = false;
		}
	}
}
