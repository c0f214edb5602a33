/*
 * Wraps a GameObject so it can be sorted by name using string CompareTo. A null argument sorts
 * before any wrapper, and a non-wrapper argument throws ArgumentException.
 */
using System; 
using UnityEngine;

public class ComparableGameObject : IComparable {

	private GameObject m_game_object;
	
	public ComparableGameObject( GameObject game_object ) {
		m_game_object = game_object;
	}
	
	public GameObject GameObject {
		get{ return m_game_object; }
		set{ m_game_object = value; }
	}
	public int CompareTo( object obj ) {
		if ( obj == null ) { return 1; }
		
		ComparableGameObject otherComparableGameObject = obj as ComparableGameObject;
		if ( otherComparableGameObject != null ) {
			// Both wrapped GameObjects must be set, because the names are read directly.
			return m_game_object.name.CompareTo( otherComparableGameObject.m_game_object.name );
		}
		else {
			throw new ArgumentException("Object is not a ComparableGameObject");
		}
	}
}
