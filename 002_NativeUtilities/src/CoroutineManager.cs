using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines for objects that are not components (or may be inactive), by owner and name;
/// starting a name again for the same owner replaces the running one.
/// </summary>
public class CoroutineManager : MonoBehaviourSingleton<CoroutineManager> {

	private readonly Dictionary<(object, string), object> m_running = new Dictionary<(object, string), object>();
	private readonly Dictionary<object, Coroutine> m_coroutines = new Dictionary<object, Coroutine>();

	public Coroutine start_coroutine(object owner, string name, IEnumerator routine) {
		stop_coroutine(owner, name);
		object token = new object();
		m_running[(owner, name)] = token;
		Coroutine coroutine = StartCoroutine(run(owner, name, token, routine));
		if (coroutine != null && m_running.ContainsKey((owner, name))) {
			m_coroutines[token] = coroutine;
		}
		return coroutine;
	}

	public void stop_coroutine(object owner, string name) {
		object token;
		Coroutine coroutine;
		if (m_running.TryGetValue((owner, name), out token)) {
			m_running.Remove((owner, name));
			if (m_coroutines.TryGetValue(token, out coroutine)) {
				m_coroutines.Remove(token);
				StopCoroutine(coroutine);
			}
		}
	}

	private IEnumerator run(object owner, string name, object token, IEnumerator routine) {
		yield return routine;
		object current;
		if (m_running.TryGetValue((owner, name), out current) && current == token) {
			m_running.Remove((owner, name));
		}
		m_coroutines.Remove(token);
	}
}
