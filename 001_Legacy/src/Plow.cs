/*
 * Moves a rigidbody back and forth along world Z on each physics step, reversing at two configured
 * Z limits and raising a static event at each turn. Forward motion lowers Z toward m_max_z, or
 * toward a boost-supplied limit while a mega push is active. Backward motion raises Z toward
 * m_min_z. Speed combines the serialized speed, a fixed multiplier and boost factors. Pausing
 * stops motion at once, while disabling lets the plow finish its stroke and pause at the next full
 * retraction.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Plow : MonoBehaviour {

	public static event Action<Plow> on_plow_fully_extended_event;
	public static event Action<Plow> on_plow_fully_retracted_event;
	
	public enum PlowState {
		Backward,
		Forward
	}
	
	public bool Paused { get; set; }
	
	public bool Disabled { get; private set; }
	
	public Vector3 PlowCenterBottomWorldPosition {
		get { return this.m_cached_transform.position; }
	}

	public float CurrentZ {
		get { return this.m_cached_transform.position.z; }
	}

	public float MaxZ {
		get { return this.m_max_z; }
	}
	
	public float MinZ {
		get { return this.m_min_z; }
	}
	
	public Plow.PlowState CurrentState {
		get { return this.m_current_state; }
	}
	
	/// <summary>
	/// Uses only the base speed and SPEED_MULTIPLIER, so the boost factors applied in FixedUpdate
	/// do not change it. With the defaults, 2 × 1.05 / (0.55 × 1.05) ≈ 3.64 seconds.
	/// </summary>
	public float CycleTime {
		// Cycle Time = 2*dist / speed
		get { return 2f * Mathf.Abs(this.m_max_z-this.m_min_z) / (this.m_current_speed * SPEED_MULTIPLIER); }
	}
	
	private const float SPEED_MULTIPLIER = 1.05f;
	
	private Transform m_cached_transform;
	
	private Rigidbody m_cached_rigidbody;
	
	[SerializeField]
	private float m_speed = 0.55f; // in units per second
	
	[SerializeField]
	private float m_max_z = 0.43f;

	[SerializeField]
	private float m_min_z = 1.48f;

	private PlowState m_current_state;
	
	private Vector3 m_new_position = MathHelper.VECTOR3_ZERO;
	
	private float m_current_speed;
	
	private void Awake()
	{
		this.m_cached_rigidbody = this.GetComponent<Rigidbody>();
		this.m_cached_transform = this.transform;
		this.m_new_position = this.m_cached_transform.localPosition;
		this.m_current_speed = this.m_speed;
		this.Paused = false;
	}
	
	private void FixedUpdate()
	{
		if (this.Paused) return;

		float speed = this.m_current_speed * SPEED_MULTIPLIER * BoostManager.get<InstantBoostSpeedDozer>().ActiveFactorPlowSpeed;
		
		float max_plow_z = this.m_max_z;
		InstantBoostMegaPushWithCoinWave mega_push_boost = BoostManager.get<InstantBoostMegaPushWithCoinWave>();
		if (mega_push_boost.CurrentMegaPushState == InstantBoostMegaPushWithCoinWave.MegaPushState.Active)
		{
			speed *= mega_push_boost.PlowSpeedMultiplier;
			max_plow_z = mega_push_boost.PlowMaxZ;
		}

		// Forward subtracts from Z and Backward adds to it. Only Z is rewritten; X and Y keep the
		// values captured in Awake.
		this.m_new_position.z = this.m_cached_transform.position.z + Time.deltaTime * speed * ( this.m_current_state == PlowState.Forward ? -1f : 1f );

		this.m_cached_rigidbody.MovePosition( this.m_new_position );

		if (this.m_current_state == PlowState.Forward)
		{
			// A mega push can lower this limit for the current stroke. The extended event fires
			// once per stroke because the state flips to Backward at the same moment.
			if (this.m_cached_transform.position.z <= max_plow_z)
			{
				this.m_current_state = PlowState.Backward;

				if (Plow.on_plow_fully_extended_event != null)
					Plow.on_plow_fully_extended_event(this);
			}
		}
		else // PlowState.Backward
		{
			if (this.m_cached_transform.position.z >= this.m_min_z)
			{
				this.m_current_state = PlowState.Forward;
				if(Plow.on_plow_fully_retracted_event != null)
					Plow.on_plow_fully_retracted_event(this);
				
				// A disabled plow keeps moving until it is fully retracted and then pauses there;
				// enable() clears both flags to restart it.
				if( this.Disabled )
					this.Paused = true;
			}
		}
	}
	
	public void disable()
	{
		Disabled = true;
	}
	
	public void enable()
	{
		Disabled = false;
		Paused = false;
	}
}
