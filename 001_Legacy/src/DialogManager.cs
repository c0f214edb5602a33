using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the game's dialogs as a stack: a new dialog covers the one below it, closing
/// the top one uncovers the next. Each phase goes to every IDialogCallbacks of the dialog through
/// its DialogBase; a dialog is destroyed once it reports hidden.
/// </summary>
public class DialogManager : MonoBehaviourSingleton<DialogManager>
{
	public static event Action<string> on_dialog_opened_event;
	public static event Action on_dialog_closed_event;

	private readonly List<DialogBase> m_dialogs = new List<DialogBase>();

	public int NumDialogs
	{
		get
		{
			m_dialogs.RemoveAll(dialog => dialog == null);
			return m_dialogs.Count;
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The hardware back button closes the top dialog, unless it is a back stop.
	/// </summary>
	public void init()
	{
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.on_hardware_back_button_up_event -= on_hardware_back_button_up_listener;
		MonoBehaviourSingleton<HardwareButtonInputManager>.Instance.on_hardware_back_button_up_event += on_hardware_back_button_up_listener;
	}

	/// <summary>
	/// The open dialog at the index, counted from the top (0 is the newest); null when there is none.
	/// </summary>
	public DialogBase get_dialog(int index_from_top)
	{
		int count = NumDialogs;
		return index_from_top >= 0 && index_from_top < count ? m_dialogs[count - 1 - index_from_top] : null;
	}

	public GameObject open_from_id(ResourceID resource_id, Dictionary<DialogParamType, object> param_list = null)
	{
		GameObject prefab = MonoBehaviourSingleton<ResourceManager>.Instance.load_prefab(resource_id);
		if (prefab == null)
		{
			Debug.LogError("DialogManager: no dialog prefab for " + resource_id, this);
			return null;
		}
		return open_from_prefab(prefab, param_list);
	}

	/// <summary>
	/// The older dialog ids name their prefab through Legacy.ResourceManager.
	/// </summary>
	public GameObject open_from_id(Legacy.ResourceManager.ResourceId resource_id, Dictionary<DialogParamType, object> param_list = null)
	{
		return open_from_id(new ResourceID(Legacy.ResourceManager.resource_id_to_path(resource_id)), param_list);
	}

	public GameObject open_from_prefab(GameObject prefab, Dictionary<DialogParamType, object> param_list = null)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject dialog_object = Instantiate(prefab, transform, false);
		dialog_object.name = prefab.name;
		return open_dialog(dialog_object, param_list);
	}

	/// <summary>
	/// The loader creates the dialog and keeps it as its cached resource.
	/// </summary>
	public GameObject open_from_loader(ResourceLoader loader, Dictionary<DialogParamType, object> param_list = null)
	{
		GameObject dialog_object = loader != null ? loader.load() : null;
		return dialog_object == null ? null : open_dialog(dialog_object, param_list);
	}

	private GameObject open_dialog(GameObject dialog_object, Dictionary<DialogParamType, object> param_list)
	{
		DialogBase dialog = dialog_object.GetComponent<DialogBase>();
		if (dialog == null)
		{
			Debug.LogError("DialogManager: " + dialog_object.name + " has no DialogBase", dialog_object);
			Destroy(dialog_object);
			return null;
		}
		if (dialog.IsUnique)
		{
			foreach (DialogBase open in m_dialogs)
			{
				if (open != null && open.Name == dialog.Name && !open.IsClosing)
				{
					Destroy(dialog_object);
					return open.gameObject;
				}
			}
		}

		DialogBase covered = get_dialog(0);
		if (covered != null)
		{
			foreach (IDialogCallbacks callbacks in covered.ListOfCallbacks)
			{
				callbacks.on_covering();
			}
		}

		m_dialogs.Add(dialog);
		dialog.cache_callback_list();
		if (param_list != null)
		{
			apply_parameters(dialog_object, param_list);
		}
		foreach (IDialogCallbacks callbacks in dialog.ListOfCallbacks)
		{
			callbacks.on_create();
		}
		foreach (IDialogCallbacks callbacks in dialog.ListOfCallbacks)
		{
			callbacks.on_enable();
		}
		foreach (IDialogCallbacks callbacks in dialog.ListOfCallbacks)
		{
			callbacks.on_showing();
		}

		if (on_dialog_opened_event != null)
		{
			on_dialog_opened_event(dialog.Name);
		}
		return dialog_object;
	}

	public void apply_parameters(GameObject dialog_object, Dictionary<DialogParamType, object> param_list)
	{
		DialogBase dialog = dialog_object != null ? dialog_object.GetComponent<DialogBase>() : null;
		if (dialog == null)
		{
			return;
		}
		if (dialog.ListOfCallbacks.Count == 0)
		{
			dialog.cache_callback_list();
		}
		foreach (IDialogCallbacks callbacks in dialog.ListOfCallbacks)
		{
			callbacks.on_parameters(param_list);
		}
	}

	/// <summary>
	/// Starts hiding the dialog; once it reports hidden it is destroyed and the dialog below is
	/// uncovered.
	/// </summary>
	public void close(GameObject dialog_object)
	{
		DialogBase dialog = dialog_object != null ? DialogBase.find_dialog_base(dialog_object) : null;
		if (dialog == null || dialog.IsClosing || !m_dialogs.Contains(dialog))
		{
			return;
		}
		dialog.IsClosing = true;
		dialog.on_hidden_event += on_dialog_hidden_listener;
		foreach (IDialogCallbacks callbacks in dialog.ListOfCallbacks)
		{
			callbacks.on_hiding();
		}
	}

	public void close_all_dialogs()
	{
		// A closing dialog stays listed until it is destroyed, so every listed one is asked.
		for (int i = 0; i < NumDialogs; i++)
		{
			close(get_dialog(i).gameObject);
		}
	}

	/// <summary>
	/// The rest of the dialog's components are told it is hidden first; the dialog goes at the end
	/// of the frame.
	/// </summary>
	private void on_dialog_hidden_listener(DialogBase dialog)
	{
		dialog.on_hidden_event -= on_dialog_hidden_listener;
		StartCoroutine(destroy_hidden_dialog(dialog));
	}

	private IEnumerator destroy_hidden_dialog(DialogBase dialog)
	{
		yield return new WaitForEndOfFrame();
		bool was_top = dialog == get_dialog(0);
		foreach (IDialogCallbacks callbacks in dialog.ListOfCallbacks)
		{
			callbacks.on_destroy();
		}
		m_dialogs.Remove(dialog);
		Destroy(dialog.gameObject);

		DialogBase uncovered = get_dialog(0);
		if (was_top && uncovered != null)
		{
			foreach (IDialogCallbacks callbacks in uncovered.ListOfCallbacks)
			{
				callbacks.on_uncovering();
			}
		}
		if (on_dialog_closed_event != null)
		{
			on_dialog_closed_event();
		}
	}

	private void on_hardware_back_button_up_listener()
	{
		DialogBase top = get_dialog(0);
		if (top != null && !top.IsBackStop)
		{
			close(top.gameObject);
		}
	}
}
