/*
 * Makes its DialogBase skip auto-covering, so covering leaves the dialog active.
 */
using UnityEngine;

[RequireComponent( typeof( DialogBase ) )]
public class DialogDisableCovering : MonoBehaviour
{
	private void Awake()
	{
		DialogBase dialog = GetComponent<DialogBase>();
		dialog.HasCovering = true;
	}
}
