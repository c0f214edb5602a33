/*
 * Sits on a dialog's root and relays the lifecycle to every IDialogCallbacks component below it,
 * as cached by cache_callback_list. For showing, covering, uncovering and hiding, it finishes the
 * transition at once by calling the matching completion callback on each cached component. It does
 * this unless the matching Has flag marks the transition as handled elsewhere. The cache includes
 * this component, so on_covered and on_hidden deactivate the object and on_uncovered reactivates
 * it. It also spawns extra prefabs and resources on create, and reports shows, hides and
 * destruction through events.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogBase : MonoBehaviour, IDialogCallbacks
{
	public static event System.Action<string> on_dialog_displayed_metrics_event;

	[SerializeField]
	private string m_name;
	public float DepthAdjustment
	{
		get
		{
			return m_depth_adjustment;
		}
	}

	public string Name
	{
		get
		{
			return m_name;
		}
	}


	public event System.Action<DialogBase> on_hidden_event;
	public event System.Action<DialogBase> on_destroy_event;

	/// <summary>
	/// When false, on_showing calls on_shown on every cached component immediately; HasCovering
	/// does the same for covering and uncovering, and HasHiding for hiding.
	/// </summary>
	public bool HasShowing
	{
		get;
		set;
	}

	public bool HasHiding
	{
		get;
		set;
	}

	public bool HasCovering
	{
		get;
		set;
	}

	public bool IsClosing
	{
		get;
		set;
	}

	public List<IDialogCallbacks> ListOfCallbacks
	{
		get
		{
			return m_list_of_callbacks;
		}
	}

	public bool IsUnique
	{
		get
		{
			return m_is_unique;
		}
	}

	public bool IsBackStop
	{
		get
		{
			return m_is_back_stop;
		}
	}

	public bool IsTutorial
	{
		get
		{
			return m_is_tutorial;
		}
	}
	
	/// <summary>
	/// When set, on_shown raises on_dialog_displayed_metrics_event with m_name.
	/// </summary>
	[SerializeField]
	private bool m_send_display_event_to_metrics;
	[SerializeField]
	private bool m_is_unique;
	[SerializeField]
	private bool m_is_back_stop;
	[SerializeField]
	private bool m_is_tutorial;
	[SerializeField]
	private Transform m_additional_prefabs_parent;
	[SerializeField]
	private GameObject[] m_additional_prefabs;
	[SerializeField]
	private ResourceID[] m_on_create_resource_ids;
	[SerializeField]
	private float m_depth_adjustment;
	private List<IDialogCallbacks> m_list_of_callbacks = new List<IDialogCallbacks>();


	private void Awake()
	{
	}


	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if( string.IsNullOrEmpty( Name ) )
		{
			Debug.LogError( "Name is invalid", this );
		}

		if( m_additional_prefabs.Length > 0 && !Utility.validity_check_array( m_additional_prefabs, this, true ) )
		{
			Debug.LogError( "m_additional_prefabs is invalid." );
		}
	}
	
	/// <summary>
	/// Clears first so repeated calls don't add duplicates. GetComponentsInChildren includes this
	/// object but skips inactive children, so their components are left out.
	/// </summary>
	public void cache_callback_list()
	{
		m_list_of_callbacks.Clear();
		
		foreach( var idc in GetComponentsInChildren<MonoBehaviour>() )
		{
			var idc_cache = idc as IDialogCallbacks;

			if( idc_cache != null )
			{
				m_list_of_callbacks.Add( idc_cache );
			}
		}
	}


	/// <summary>
	/// Prefabs go under m_additional_prefabs_parent, or under this transform when it is unset;
	/// resources created by id use the same fallback.
	/// </summary>
	public void instantiate_additional_prefabs()
	{
		if( m_additional_prefabs.Length > 0 )
		{
			for( int i = 0; i < m_additional_prefabs.Length; i++ )
			{
				instantiate_game_object( m_additional_prefabs[i], m_additional_prefabs_parent );
			}
		}

		if( m_on_create_resource_ids.Length > 0 )
		{
			for( int i = 0; i < m_on_create_resource_ids.Length; i++ )
			{
				MonoBehaviourSingleton<ResourceManager>.Instance.create( m_on_create_resource_ids[i],
					( m_additional_prefabs_parent == null ? transform : m_additional_prefabs_parent ) );
			}
		}
	}


	private void initialize_ngui_panels()
	{
	}


	/// <summary>
	/// Setting the parent keeps the world pose, so the prefab's local position, rotation and scale
	/// are copied back afterwards to place the instance as authored under its new parent.
	/// </summary>
	private GameObject instantiate_game_object( GameObject prefab, Transform parent = null )
	{
		GameObject go = Instantiate( prefab ) as GameObject;
		go.transform.parent = parent == null ? transform : parent;
		go.transform.localPosition = prefab.transform.localPosition;
		go.transform.localRotation = prefab.transform.localRotation;
		go.transform.localScale = prefab.transform.localScale;

		return go;
	}

	public void shutdown()
	{
	}


	void IDialogCallbacks.on_parameters( Dictionary<DialogParamType, object> param_list )
	{
	}


	void IDialogCallbacks.on_create()
	{
		instantiate_additional_prefabs();
		initialize_ngui_panels();
	}


	void IDialogCallbacks.on_destroy()
	{
		shutdown();
	}


	void IDialogCallbacks.on_enable()
	{
	}


	void IDialogCallbacks.on_disable()
	{
	}


	/// <summary>
	/// Reactivates the object and clears IsClosing before the callbacks, so on_shown handlers run
	/// on an active object.
	/// </summary>
	void IDialogCallbacks.on_showing()
	{
		gameObject.SetActive( true );
		IsClosing = false;
		
		if( !HasShowing )
		{
			foreach( var idc in ListOfCallbacks )
			{
				idc.on_shown();
			}
		}
	}


	void IDialogCallbacks.on_shown()
	{
		if( m_send_display_event_to_metrics && on_dialog_displayed_metrics_event != null )
		{
			on_dialog_displayed_metrics_event( m_name );
		}
	}


	void IDialogCallbacks.on_covering()
	{
		if( !HasCovering )
		{
			foreach( var idc in ListOfCallbacks )
			{
				idc.on_covered();
			}
		}
	}


	void IDialogCallbacks.on_covered()
	{
		// Reached through on_covering when HasCovering is false, which deactivates the dialog
		// while another one covers it.
		gameObject.SetActive( false );
	}


	void IDialogCallbacks.on_uncovering()
	{
		if( !HasCovering )
		{
			foreach( var idc in ListOfCallbacks )
			{
				idc.on_uncovered();
			}
		}
	}


	void IDialogCallbacks.on_uncovered()
	{
		gameObject.SetActive( true );
	}


	void IDialogCallbacks.on_hiding()
	{
		if( !HasHiding )
		{
			foreach( var idc in ListOfCallbacks )
			{
				idc.on_hidden();
			}
		}
	}


	/// <summary>
	/// Deactivates the object, then calls on_disable on every cached component, and raises
	/// on_hidden_event last.
	/// </summary>
	void IDialogCallbacks.on_hidden()
	{
		gameObject.SetActive( false );
		
		foreach( var idc in ListOfCallbacks )
		{
			idc.on_disable();
		}
		
		if( on_hidden_event != null )
		{
			on_hidden_event( this );
		}
	}


	/// <summary>
	/// Walks from the given object up through its parents, itself included, and returns the nearest
	/// DialogBase, or null if none is found before the root.
	/// </summary>
	public static DialogBase find_dialog_base( GameObject starting_object )
	{
		for( Transform current_transform = starting_object.transform; current_transform != null; current_transform = current_transform.parent )
		{
			DialogBase dlg = current_transform.GetComponent<DialogBase>();
			
			if( dlg != null )
			{
				return dlg;
			}
		}

		return null;
	}


	/// <summary>
	/// Raises on_destroy_event when Unity destroys this object.
	/// </summary>
	void OnDestroy()
	{
		if( on_destroy_event != null )
		{
			on_destroy_event( this );
		}
	}
}
