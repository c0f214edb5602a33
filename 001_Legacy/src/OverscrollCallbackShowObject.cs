/*
 * Turns on the renderer of a serialized GameObject when the callback fires, and does nothing if
 * the object or its Renderer is missing.
 */
using System.Diagnostics;
using UnityEngine;

public class OverscrollCallbackShowObject : GenericCallback
{
	private void Awake()
	{
	}

	/// <summary>
	/// The Conditional attribute means calls to this method run only when UNITY_EDITOR is defined.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
		if (this.m_object == null)
		{
			UnityEngine.Debug.LogError("m_object not hooked up!", this);
		}
		else if (this.m_object.GetComponent<Renderer>() == null)
		{
			UnityEngine.Debug.LogError("m_object does not have a renderer!", this);
		}
	}

	public override void call()
	{
		if (this.m_object != null && this.m_object.GetComponent<Renderer>() != null)
		{
			this.m_object.GetComponent<Renderer>().enabled = true;
		}
	}

	[SerializeField]
	private GameObject m_object;
}
