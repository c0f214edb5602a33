/*
 * Stores named values per Unity component in typed lists (int, bool, float, string, GameObject,
 * Texture), plus one list of arbitrary NamedValueBase instances. Lookups scan linearly for an
 * exact name match. Setters either update an existing entry in place, which raises its change
 * event, or append a new one. Root creates a process-wide registry on demand and keeps it across
 * scene loads, and a root-flagged component that wakes later copies the current root's entries and
 * takes over. One name may exist in several lists, and get_named_value then returns the first
 * match in its search order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NamedValueRegistry : MonoBehaviour, ICDNamedValueRegistry {

	private const string ROOT_REGISTRY_NAME = "RootNamedValueRegistry";
	private static NamedValueRegistry s_root = null;

	/// <summary>
	/// Set on the instance Root creates, or serialized on a component placed in a scene. Only
	/// flagged components take part in the handover in Awake.
	/// </summary>
	[SerializeField]
	private bool m_is_root_registry = false;

	[SerializeField]
	private List<NamedValueInt> m_int_values = new List<NamedValueInt>();

	[SerializeField]
	private List<NamedValueBool> m_bool_values = new List<NamedValueBool>();

	[SerializeField]
	private List<NamedValueFloat> m_float_values = new List<NamedValueFloat>();

	[SerializeField]
	private List<NamedValueString> m_string_values = new List<NamedValueString>();

	[SerializeField]
	private List<NamedValueObject> m_object_values = new List<NamedValueObject>();

	[SerializeField]
	private List<NamedValueTexture> m_texture_values = new List<NamedValueTexture>();

	/// <summary>
	/// Not serialized, so these entries exist only in memory and are filled through set_named_value
	/// and register_value.
	/// </summary>
	private List<NamedValueBase> m_named_values = new List<NamedValueBase>();

	public static NamedValueRegistry Root {
		get {
			// Creates the root lazily. AddComponent runs Awake at once, before m_is_root_registry
			// is set, so the handover branch in Awake does not run for this instance. Unity's null
			// check also counts a destroyed root as missing.
			if(s_root == null) {
				GameObject new_root = new GameObject(ROOT_REGISTRY_NAME);
				if(new_root != null) {
					s_root = new_root.AddComponent<NamedValueRegistry>();
					s_root.m_is_root_registry = true;
					DontDestroyOnLoad(s_root.gameObject);
				}
			}

			return s_root;
		}
	}

	#region Component Management

	public void Awake() {
		// A root-flagged component becomes root if there is none. If another root exists, this
		// component copies that root's values and replaces it as s_root.
		if(m_is_root_registry) {
			if(s_root == null) {
				s_root = this;
			}
			else if(s_root != this) {
				// Copying goes through the setters, so names already present here take the old
				// root's values and new names become fresh wrapper objects. Listeners on the old
				// root's typed entries are not carried over.
				foreach(var val in s_root.m_int_values) {
					set_int(val.Name, val.Value);
				}
				foreach(var val in s_root.m_bool_values) {
					set_bool(val.Name, val.Value);
				}
				foreach(var val in s_root.m_float_values) {
					set_float(val.Name, val.Value);
				}
				foreach(var val in s_root.m_string_values) {
					set_string(val.Name, val.Value);
				}
				foreach(var val in s_root.m_object_values) {
					set_object(val.Name, val.Value);
				}
				// Texture values are copied as well, so a replacement root inherits them.
				foreach(var val in s_root.m_texture_values) {
					set_texture(val.Name, val.Value);
				}
				// Untyped entries are moved by reference, replacing any entry here with the same
				// name.
				foreach(var val in s_root.m_named_values) {
					set_named_value(val);
				}

				s_root = this;
			}
		}
	}
	#endregion

	#region Get Methods
	/// <summary>
	/// Each getter returns the first entry with an exactly equal name, or a default (0, false,
	/// 0.0f, string.Empty, null) when none exists. A missing name therefore looks the same as a
	/// stored default.
	/// </summary>
	public int get_int( string name ) {
		for ( int loop_counter=0; loop_counter < m_int_values.Count; loop_counter++ ) {
			if ( m_int_values[ loop_counter ].Name.Equals( name ) ) {
				return m_int_values[ loop_counter ].Value;
			}
		}
		return 0;
	}
	
	public bool get_bool( string name ) {
		for ( int loop_counter=0; loop_counter < m_bool_values.Count; loop_counter++ ) {
			if ( m_bool_values[ loop_counter ].Name.Equals( name ) ) {
				return m_bool_values[ loop_counter ].Value;
			}
		}
		return false;
	}
	
	public float get_float( string name ) {
		for ( int loop_counter=0; loop_counter < m_float_values.Count; loop_counter++ ) {
			if ( m_float_values[ loop_counter ].Name.Equals( name ) ) {
				return m_float_values[ loop_counter ].Value;
			}
		}
		return 0.0f;
	}
	
	public string get_string( string name ) {
		for ( int loop_counter=0; loop_counter < m_string_values.Count; loop_counter++ ) {
			if ( m_string_values[ loop_counter ].Name.Equals( name ) ) {
				return m_string_values[ loop_counter ].Value;
			}
		}
		return string.Empty;
	}
	
	public GameObject get_object( string name ) {
		for ( int loop_counter=0; loop_counter < m_object_values.Count; loop_counter++ ) {
			if ( m_object_values[ loop_counter ].Name.Equals( name ) ) {
				return m_object_values[ loop_counter ].Value;

			}
		}
		return null;
	}
	#endregion

	#region Set Methods
	/// <summary>
	/// Setters are upserts. An existing entry is updated and returned, firing its on_changed_event
	/// only if the value differs; otherwise a new wrapper is appended and returned, so callers can
	/// subscribe to the result.
	/// </summary>
	public NamedValueInt set_int( string name, int value_in = 0 ) {
		for ( int loop_counter=0; loop_counter < m_int_values.Count; loop_counter++ ) {
			if ( m_int_values[ loop_counter ].Name.Equals( name ) ) {
				m_int_values[ loop_counter ].Value = value_in;
				return m_int_values[ loop_counter ];
			}
		}
		// The constructor assigns the value before any listener can be attached, so creating an
		// entry raises no change event.
		m_int_values.Add( new NamedValueInt( name, value_in ) );
		return m_int_values.last();
	}
	
	public NamedValueBool set_bool( string name, bool value_in = false ) {
		for ( int loop_counter=0; loop_counter < m_bool_values.Count; loop_counter++ ) {
			if ( m_bool_values[ loop_counter ].Name.Equals( name ) ) {
				m_bool_values[ loop_counter ].Value = value_in;
				return m_bool_values[ loop_counter ];
			}
		}
		m_bool_values.Add( new NamedValueBool( name, value_in ) );
		return m_bool_values.last();
	}
	
	public NamedValueFloat set_float( string name, float value_in = 0.0f ) {
		for ( int loop_counter=0; loop_counter < m_float_values.Count; loop_counter++ ) {
			if ( m_float_values[ loop_counter ].Name.Equals( name ) ) {
				m_float_values[ loop_counter ].Value = value_in;
				return m_float_values[ loop_counter ];
			}
		}
		m_float_values.Add( new NamedValueFloat( name, value_in ) );
		return m_float_values.last();
	}
	
	public NamedValueString set_string( string name, string value_in = "" ) {
		for ( int loop_counter=0; loop_counter < m_string_values.Count; loop_counter++ ) {
			if ( m_string_values[ loop_counter ].Name.Equals( name ) ) {
				m_string_values[ loop_counter ].Value = value_in;
				return m_string_values[ loop_counter ];
			}
		}
		m_string_values.Add( new NamedValueString( name, value_in ) );
		return m_string_values.last();
	}
	
	public NamedValueObject set_object( string name, GameObject value_in = null ) {
		for ( int loop_counter=0; loop_counter < m_object_values.Count; loop_counter++ ) {
			if ( m_object_values[ loop_counter ].Name.Equals( name ) ) {
				m_object_values[ loop_counter ].Value = value_in;
				return m_object_values[ loop_counter ];

			}
		}
		
		m_object_values.Add( new NamedValueObject( name, value_in ) );
		return m_object_values.last();
	}

	/// <summary>
	/// Textures have no typed getter and are reached through get_named_value.
	/// </summary>
	public NamedValueTexture set_texture(string name, Texture value_in = null) {
		for(int loop_counter = 0; loop_counter < m_texture_values.Count; loop_counter++) {
			if(m_texture_values[loop_counter].Name.Equals(name)) {
				m_texture_values[loop_counter].Value = value_in;
				return m_texture_values[loop_counter];
			}
		}

		m_texture_values.Add(new NamedValueTexture(name, value_in));
		return m_texture_values.last();
	}

	/// <summary>
	/// Unlike the typed setters, this replaces the stored instance itself instead of copying its
	/// value. Listeners attached to the previous instance are no longer reached through the
	/// registry.
	/// </summary>
	public NamedValueBase set_named_value( NamedValueBase value_in ) {
		for ( int loop_counter = 0; loop_counter < m_named_values.Count; loop_counter++ ) {
			if ( value_in != null && m_named_values[ loop_counter ].Name.Equals( value_in.Name ) ) {
				m_named_values[ loop_counter ] = value_in;
				return m_named_values[loop_counter];
				
			}
		}
		
		m_named_values.Add( value_in );
		return m_named_values.last();
	}
	
	/// <summary>
	/// Creates a fresh NamedValue&lt;T&gt; holding default(T) and stores it, replacing any
	/// same-named untyped entry even if that entry held a value.
	/// </summary>
	public NamedValue<T> set_named_value<T>( string name ) where T : IComparable {
		return (NamedValue<T>)set_named_value( new NamedValue<T>( name ) );
	}
	#endregion

	#region Get NamedValue
	
	
	/// <summary>
	/// Searches the untyped list first, then the int, bool, float, string, GameObject and Texture
	/// lists. The first name match wins, and null means no list has the name.
	/// </summary>
	public NamedValueBase get_named_value( string name ) {
		for ( int loop_counter = 0; loop_counter < m_named_values.Count; loop_counter++ ) {
			if ( m_named_values[ loop_counter ].Name.Equals( name ) ) {
				return m_named_values[ loop_counter ];

			}
		}
		
		for ( int loop_counter=0; loop_counter < m_int_values.Count; loop_counter++ ) {
			if ( m_int_values[ loop_counter ].Name.Equals( name ) ) {
				return m_int_values[ loop_counter ];

			}
		}
		
		for ( int loop_counter=0; loop_counter < m_bool_values.Count; loop_counter++ ) {
			if ( m_bool_values[ loop_counter ].Name.Equals( name ) ) {
				return m_bool_values[ loop_counter ];

			}
		}
		
		for ( int loop_counter=0; loop_counter < m_float_values.Count; loop_counter++ ) {
			if ( m_float_values[ loop_counter ].Name.Equals( name ) ) {
				return m_float_values[ loop_counter ];

			}
		}
		
		for ( int loop_counter=0; loop_counter < m_string_values.Count; loop_counter++ ) {
			if ( m_string_values[ loop_counter ].Name.Equals( name ) ) {
				return m_string_values[ loop_counter ];

			}
		}

		for ( int loop_counter=0; loop_counter < m_object_values.Count; loop_counter++ ) {
			if ( m_object_values[ loop_counter ].Name.Equals( name ) ) {
				return m_object_values[ loop_counter ];
			}
		}

		for(int loop_counter=0; loop_counter < m_texture_values.Count; loop_counter++) {
			if(m_texture_values[loop_counter].Name.Equals(name)) {
				return m_texture_values[loop_counter];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns default(T) both when the name is missing and when the entry found is not a
	/// NamedValue&lt;T&gt;. For example, a name stored by set_int yields 0 from
	/// get_named_value&lt;int&gt;, because NamedValueInt is not a NamedValue&lt;int&gt;.
	/// </summary>
	public T get_named_value<T>( string name ) where T : IComparable {
		T default_value = default(T);
		NamedValueBase named_value = get_named_value( name );
		if ( named_value != null ) {
			NamedValue<T> casted_value = named_value as NamedValue<T>;
			if ( casted_value != null ) {
				return casted_value.Value;
			}
		}

		return default_value;
	}

	#endregion

	public void register_value( string name, NamedValueBase value_in ) {
		set_named_value( value_in );
	}

	/// <summary>
	/// Logs only the untyped entries, each with its name and runtime type, and leaves out the typed
	/// lists.
	/// </summary>
	public void output_debug_info() {
		foreach ( NamedValueBase named_value in m_named_values ) {
			Debug.Log( "NamedValueRegistry: " + named_value.Name + " (" + named_value.GetType().Name + ")" );
		}
	}
}
