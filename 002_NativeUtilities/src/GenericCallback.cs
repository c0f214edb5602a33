using UnityEngine;

/// <summary>
/// A component that a UI element calls without arguments.
/// </summary>
public abstract class GenericCallback : MonoBehaviour {
	public abstract void call();
}
