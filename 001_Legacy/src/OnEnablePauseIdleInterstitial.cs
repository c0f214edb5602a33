/*
 * Holds an idle-interstitial pause for as long as its object is enabled.
 */
using UnityEngine;

public class OnEnablePauseIdleInterstitial : MonoBehaviour
{
	void OnEnable()
	{
		IdleInterstitial.pause_counter();
	}

	void OnDisable()
	{
		IdleInterstitial.unpause_counter();
	}
}
