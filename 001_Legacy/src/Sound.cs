using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound effects and music. Nothing is played here: each effect that would start is kept
/// (in PlayedSounds, and in LoopingSounds while it loops) for the rest of the game and the tests.
/// </summary>
public class Sound : MonoBehaviourSingleton<Sound>
{
	public enum SoundFX
	{
		None = 0,
		Ambient,
		CannotSell,
		CoinRegenerating,
		CollectionRelocked,
		CollectionUnlocked,
		HauntedFullMoonTransitionOut,
		PrizeReceived,
		ScratchOffLowLevelChestOpen,
		Sell,
		ShakeButtonPressed,
	}

	/// <summary>
	/// An effect with its delay, volume and pitch, as set on a component.
	/// </summary>
	[Serializable]
	public class SerializableSoundData
	{
		public SoundFX m_sound_fx = SoundFX.None;
		public float m_delay = 0f;
		public float m_volume = 1f;
		public float m_pitch = 1f;
	}

	/// <summary>
	/// Raised when a piece of music plays over the game's own, and when it stops.
	/// </summary>
	public static event Action on_music_overridden_event;
	public static event Action on_overriding_music_stopped_event;

	private readonly List<SoundFX> m_played_sounds = new List<SoundFX>();
	private readonly HashSet<SoundFX> m_looping_sounds = new HashSet<SoundFX>();

	public List<SoundFX> PlayedSounds
	{
		get { return m_played_sounds; }
	}

	public ICollection<SoundFX> LoopingSounds
	{
		get { return m_looping_sounds; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void play_sfx(SerializableSoundData sound)
	{
		if (sound != null)
		{
			play_sfx(sound.m_sound_fx, sound.m_delay, sound.m_volume, false, false, sound.m_pitch);
		}
	}

	/// <summary>
	/// Starts the effect after the delay (game time, or real time when ignore_time_scale is set).
	/// </summary>
	public void play_sfx(SoundFX sound_fx, float delay = 0f, float volume = 1f, bool loop = false, bool ignore_time_scale = false, float pitch = 1f)
	{
		if (sound_fx == SoundFX.None)
		{
			return;
		}
		if (delay > 0f)
		{
			StartCoroutine(play_after_delay(sound_fx, delay, loop, ignore_time_scale));
			return;
		}
		start(sound_fx, loop);
	}

	public void play_sfx_looping(SoundFX sound_fx)
	{
		play_sfx(sound_fx, 0f, 1f, true);
	}

	private IEnumerator play_after_delay(SoundFX sound_fx, float delay, bool loop, bool ignore_time_scale)
	{
		if (ignore_time_scale)
		{
			yield return new WaitForSecondsRealtime(delay);
		}
		else
		{
			yield return new WaitForSeconds(delay);
		}
		start(sound_fx, loop);
	}

	private void start(SoundFX sound_fx, bool loop)
	{
		m_played_sounds.Add(sound_fx);
		if (loop)
		{
			m_looping_sounds.Add(sound_fx);
		}
	}
}
