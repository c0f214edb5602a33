using UnityEngine;
using System.Collections;

public class RidePieceBehavior : MonoBehaviour {
	
	private Transform m_transform;
	private Rigidbody m_rigid_body;
	
	/// <summary>
	/// Mass falls linearly from 17 at z 0.0899 to 6 at z -2.012 and keeps falling past that,
	/// floored at 0.1.
	/// </summary>
	private const float MASS_START_POSITION = 0.0898982f;														//! The starting position of the mass - it's a constant determined by max_z position of platform
	private const float MASS_END_POSITION = -2.011883f;															//! The ending position of the mass - it's a constant determined by min_z position of platform

	private const float STARTING_MASS = 17f;
	private const float ENDING_MASS = 6f;

	private const float DRAG_ENDING_POSITION = -1.798442f;					//! The position that controls where the angular drag interpolation stops
	private const float ANGULAR_DRAG_START = 15f;
	private const float ANGULAR_DRAG_END = 5f;

	private const float MIN_MASS = 0.1f;																		//! the minimum value we want the mass to go to even if the interpolation goes below it

	private const float RIDE_PIECE_PHYSICS_UPDATE_INTERVAL = 1f;

	private void Awake()
	{
		m_transform = transform;
		m_rigid_body = GetComponent<Rigidbody>();
	}

	private void Start()
	{
		StartCoroutine( update_physics_properties_coroutine() );
	}

	private IEnumerator update_physics_properties_coroutine()
	{
		while( true )
		{
			// Mass and drag refresh only once per second, so a piece keeps stale values for up to
			// one second after it moves.
			yield return new WaitForSeconds( RIDE_PIECE_PHYSICS_UPDATE_INTERVAL );

			if( m_rigid_body != null )
			{
				m_rigid_body.mass = calculate_mass( m_transform.position.z, MASS_START_POSITION, MASS_END_POSITION, STARTING_MASS, ENDING_MASS );
				m_rigid_body.angularDrag = calculate_angular_drag( m_transform.position.z, DRAG_ENDING_POSITION, ANGULAR_DRAG_START, ANGULAR_DRAG_END );
			}
		}
	}

	private float calculate_mass( float current_pos, float starting_pos, float ending_pos, float starting_mass, float ending_mass ) 
	{
		float diff = ending_pos - starting_pos;

		if( MathHelper.is_zero(diff) )
		{
			return ending_mass;
		}

		float percent = (current_pos - starting_pos)/diff;

		return Mathf.Clamp( starting_mass + (percent * (ending_mass - starting_mass)), MIN_MASS, float.PositiveInfinity );
	}

	private float calculate_angular_drag( float current_pos, float ending_pos_for_drag, float starting_angular_drag, float ending_angular_drag )
	{
		// This is a step, not an interpolation: drag is 15 at or above z -1.798 and 5 beyond it.
		return ( current_pos >= ending_pos_for_drag ) ? starting_angular_drag : ending_angular_drag;
	}
}
