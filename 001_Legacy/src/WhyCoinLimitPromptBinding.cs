/*
 * Prompt that hides itself four seconds after each enable, or sooner when clicked; each enable
 * starts a new timer.
 */
using System.Collections;
using UnityEngine;

public class WhyCoinLimitPromptBinding : MonoBehaviour
{
	private const float TIME_UNTIL_DISPLAY = 4f;
	
	public void OnEnable()
	{
		StartCoroutine(wait_around());
	}

	private IEnumerator wait_around()
	{
		yield return new WaitForSeconds(TIME_UNTIL_DISPLAY);
		gameObject.SetActive(false);
	}

	private void OnClick()
	{
		gameObject.SetActive(false);
	}
}
