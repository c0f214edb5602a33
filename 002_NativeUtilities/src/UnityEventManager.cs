using System;

/// <summary>
/// Lets plain classes run each frame: on_unity_update_event is raised from Update
/// with the frame's delta time.
/// </summary>
public class UnityEventManager : MonoBehaviourSingleton<UnityEventManager> {

	public event Action<float> on_unity_update_event;

	private void Update() {
		if (on_unity_update_event != null) {
			on_unity_update_event(UnityEngine.Time.deltaTime);
		}
	}
}
