using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rotates a reel to skip through the slot icons. Starts in a "random" position but skips around a lot faster than it
/// would otherwise so the animation is fast but still looks random. Choose a random result, and it spins a few
/// more times and rolls away. Icons will roll infinitely until fed a reward to spin to, so that the player will never
/// know what the result is until it's done.
/// </summary>
public class Reel : MonoBehaviour
{
	public event System.Action on_reel_stopped_event;
	
	[SerializeField]
	private GameObject[] m_reel_slots;
	
	[SerializeField]
	private float m_spin_speed_degrees = 360;
	
	[SerializeField]
	private float m_spin_down_loops = 2;
	
	[SerializeField]
	private float m_spin_down_time_seconds = 1;
	
	[SerializeField]
	private float m_percent_before_sound = 0.6f;
	
	private const float SLOT_REEL_DELTA_DEGREES = -22.5f;
	
	private float m_spin_speed_radians;
	private GameObject[] m_reel_slot_icons;
	private bool m_start_spin_down = false;
	private int m_displayed_reward_index = 0;
	private Quaternion m_final_rotation = Quaternion.identity;
	
	private MiniGameReward m_final_target_reward;
	private Transform m_reel_transform;
	private MiniGameSlots m_slot_machine;
	private int m_next_reward_index;
	
	private Sound.SoundFX m_reel_stop_sound = Sound.SoundFX.None;
	
	public bool IsSpinning
	{
		get; private set;
	}
	
	public float SpinDownTime
	{
		get { return m_spin_down_time_seconds; }
	}
	
	/// <summary>
	/// Caches the transform and converts spin speed once; must run before start_spin, which reads
	/// the icons and the transform set here.
	/// </summary>
	public void init(MiniGameSlots slot_machine, int first_reward_displayed, Sound.SoundFX sound)
	{
		m_slot_machine = slot_machine;
		m_reel_transform = this.transform;
		m_reel_stop_sound = sound;
		
		m_spin_speed_radians = m_spin_speed_degrees * Mathf.Deg2Rad;
		
		// Create the initial state of the wheel.
		m_reel_slot_icons = new GameObject[m_reel_slots.Length];
		
		List<GameObject> all_prefabs_ordered = new List<GameObject>();
		foreach (var reward in m_slot_machine.AvailableRewards)
		{
			all_prefabs_ordered.Add(reward.RewardIconPrefab);
		}
		// Past the last icon built from the pool; reset_icons writes new icons into reel slots
		// from this index upward, wrapping back to slot 0 past the last slot.
		m_next_reward_index = all_prefabs_ordered.Count;
		
		// Shuffle the order.
		for (int i = 0; i < all_prefabs_ordered.Count; ++i)
		{
			// Fisher-Yates shuffle: picking from i to the end gives every order equal odds.
			int new_index = UnityEngine.Random.Range(i, all_prefabs_ordered.Count);
			GameObject temp = all_prefabs_ordered[i];
			all_prefabs_ordered[i] = all_prefabs_ordered[new_index];
			all_prefabs_ordered[new_index] = temp;
		}
		
		// Set up the reel initial state.
		for (int i = 0, j = 0; i < m_reel_slots.Length; ++i, ++j)
		{
			if (j >= all_prefabs_ordered.Count)
			{
				j = 0;
			}
			
			// Prevent the same icon from being adjacent on reel load.
			GameObject prefab_to_load = all_prefabs_ordered[j];
			// The last slot sits next to slot 0 on the reel, so if j wrapped back to 0 it would
			// repeat slot 0's icon; j + 1 needs the pool to hold at least two rewards.
			if (i == m_reel_slots.Length - 1 && j == 0)
			{
				prefab_to_load = all_prefabs_ordered[j + 1];
			}

			m_reel_slot_icons[i] = create_icon(prefab_to_load, m_reel_slots[i].transform);
		}
	}
	
	private GameObject create_icon(GameObject prefab, Transform parent)
	{
		GameObject icon = GameObject.Instantiate(prefab) as GameObject;
		// Icon names must match prefab names exactly, since start_spin and reset_icons compare
		// them by name.
		icon.name = icon.name.Replace("(Clone)", string.Empty);
		
		icon.transform.parent = parent;
		icon.transform.localPosition = Vector3.zero;
		icon.transform.localRotation = Quaternion.identity;
		
		return icon;
	}
	
	public void start_spin(MiniGameReward final_target)
	{
		if (!IsSpinning)
		{
			m_final_target_reward = final_target;
			StartCoroutine(play_spin_animation());

			for (int i = 0; i < m_reel_slot_icons.Length; i++)
			{
				// If no icon matches the target, m_final_rotation keeps its previous value and the
				// reel stops on the old result.
				if (m_reel_slot_icons[i].name == m_final_target_reward.RewardIconPrefab.name)
				{
					m_displayed_reward_index = i;
					// Each slot is 22.5 degrees apart, so 16 slots fill the reel; slot 4 gives -90
					// degrees.
					m_final_rotation = Quaternion.Euler(m_displayed_reward_index * SLOT_REEL_DELTA_DEGREES, 0, 0);
					break;
				}
			}

		}
	}

	public void reset_reel_icons()
	{
		StartCoroutine(reset_reel_icons_coroutine());
	}

	private IEnumerator reset_reel_icons_coroutine()
	{
		// The reel ends at m_final_rotation, so the refresh spin starts and finishes on that same
		// angle.
		float start_x = switch_x_to_identity_euler_space(m_final_rotation.eulerAngles.x, m_final_rotation.eulerAngles.y);
		
		yield return StartCoroutine(rotate_once(start_x));

		// Icons are swapped between the two spins, while the reel is turning.
		reset_icons();

		yield return StartCoroutine(rotate_once(start_x));
	}

	private IEnumerator rotate_once(float start_x)
	{
		float current_x = start_x;
		for(float t = 0; t < 1.0f; t += Time.deltaTime)
		{	
			current_x = current_x - (360.0f / Time.deltaTime);
			if(current_x < 0.0f)
			{
				current_x += 360.0f;
			}
			m_reel_transform.localRotation = Quaternion.Euler(current_x, 0f, 0f);
			yield return new WaitForEndOfFrame();
		}
		m_reel_transform.localRotation = Quaternion.Euler(start_x, 0f, 0f);

	}

	/// <summary>
	/// Reset the reel icons with whatever is in the pool, replacing any icons that are no longer in the machine pool.
	/// </summary>
	private void reset_icons()
	{
		List<GameObject> all_prefabs_ordered = new List<GameObject>();
		foreach (MiniGameReward reward in m_slot_machine.AvailableRewards)
		{
			all_prefabs_ordered.Add(reward.RewardIconPrefab);
		}
		
		for (int i = 0; i < all_prefabs_ordered.Count; ++i)
		{
			bool icon_exists = false;
			
			for (int j = 0; j < m_reel_slot_icons.Length; ++j)
			{
				if (all_prefabs_ordered[i].name == m_reel_slot_icons[j].name) 
				{
					icon_exists = true;
					break;
				}
			}
			
			if (!icon_exists)
			{	
				m_next_reward_index %= m_reel_slot_icons.Length;
				Destroy(m_reel_slot_icons[m_next_reward_index]);
				m_reel_slot_icons[m_next_reward_index] = create_icon(all_prefabs_ordered[i], m_reel_slots[m_next_reward_index].transform);
				m_next_reward_index++;
			}
		}
	}

	/// <summary>
	/// Switches euler space to produce a quaternion with an x value equivalent to localRotation.x, but producing a y 
	/// value of 0. In identity euler space, localRotation.x == localRotation.x.
	/// </summary>
	/// <returns>The x value of a quaternion with an equivalent rotation to the passed in rotation, converted to 
	/// identity euler space</returns>
	/// <param name="x">The localRotation x value</param>
	/// <param name="y">The localRotation y value</param>
	private float switch_x_to_identity_euler_space(float x, float y)
	{
		// Unity can report an x past 90 degrees as y = 180 with a mirrored x; this maps it back to
		// one x with y = 0, so the difference between two angles is meaningful.
		if (Mathf.Approximately(y, 180f))
		{
			if (x > 180f)
			{
				x = 540f -x;
			}
			else
			{
				x = 180f - x;
			}
		}
		return x;
	}

	private IEnumerator play_spin_animation()
	{
		if (IsSpinning)
			yield break;
		IsSpinning = true;
		
		while (!m_start_spin_down)
		{
			// Skips frames with zero delta, which would otherwise divide by zero.
			if (!MathHelper.is_zero(Time.deltaTime, 0.0000001f))
				m_reel_transform.Rotate(-m_spin_speed_radians / Time.deltaTime, 0, 0);
			yield return new WaitForEndOfFrame();
		}

		Quaternion start_local_rotation = m_reel_transform.localRotation;
		
		
		float start_local_rotation_x = switch_x_to_identity_euler_space(start_local_rotation.eulerAngles.x, start_local_rotation.eulerAngles.y);
		float final_local_rotation_x = switch_x_to_identity_euler_space(m_final_rotation.eulerAngles.x, m_final_rotation.eulerAngles.y);
		
		// Adds whole loops so the reel always turns forward, for example 2 loops from 10 to -90
		// gives 720 - (-100) = 820 degrees.
		float total_x_to_rotate = m_spin_down_loops * 360f - (final_local_rotation_x - start_local_rotation_x);
		float end_local_rotation_x = start_local_rotation_x - total_x_to_rotate;

		// do the spin down to stop.
		bool sound_played = false;
		
		// t goes from 0 to 1 over m_spin_down_time_seconds; the last frame may not reach 1
		// exactly, so the final rotation is set afterwards.
		for (float t = 0; t < 1.0f; t += Time.deltaTime / m_spin_down_time_seconds)
		{
			m_reel_transform.localRotation = Quaternion.Euler((spin_down_equation(start_local_rotation_x, end_local_rotation_x, t) % 360f), 0, 0);
			if (!sound_played &&  t >= m_percent_before_sound)
			{
				MonoBehaviourSingleton<Sound>.Instance.play_sfx(m_reel_stop_sound, 0f, 1f, false, false, 1f);
				sound_played = true;
			}
			yield return new WaitForEndOfFrame();
		}
		
		// Snaps to the exact target so floating-point drift and the modulo cannot leave the icon
		// off centre.
		m_reel_transform.localRotation = m_final_rotation;
		
		IsSpinning = false;
		m_start_spin_down = false;

		if (on_reel_stopped_event != null)
		{
			on_reel_stopped_event();
		}
	}

	/// <summary>
	/// Integral of  cosx from 0 to 90 == 1
	/// </summary>
	/// <param name="start">Start rotation.</param>
	/// <param name="end">End rotation.</param>
	/// <param name="x">time argument 0 to 1.</param>
	private float spin_down_equation(float start, float end, float x)
	{
		// Sine easing starts at full speed and slows to a stop at t = 1, where sin(pi/2) = 1 gives
		// exactly end.
		return (end - start) * Mathf.Sin(Mathf.PI / 2.0f * x) + start;
	}

	public void start_spin_down()
	{
		// play_spin_animation watches this flag and starts the slowdown on its next frame.
		m_start_spin_down = true;
	}
}
