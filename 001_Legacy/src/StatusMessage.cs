using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A short message on screen (such as "Internet Connection Required"): its text is put on the label
/// and taken away after its time. A message that comes while another shows waits for it, unless it
/// is not queued, in which case it replaces it.
/// </summary>
public class StatusMessage : MonoBehaviourSingleton<StatusMessage>
{
	private struct Message
	{
		public string Text;
		public float Seconds;
	}

	[SerializeField]
	private UILabel m_label = null;

	private readonly Queue<Message> m_queue = new Queue<Message>();
	private Coroutine m_showing = null;

	public UILabel Label
	{
		get { return m_label; }
	}

	public bool IsShowing
	{
		get { return m_showing != null; }
	}

	private void Awake()
	{
		Instance = this;
		if (m_label == null)
		{
			m_label = gameObject.AddComponent<UILabel>();
		}
		m_label.enabled = false;
	}

	/// <summary>
	/// Shows the text on the label for the seconds given (3 unless told), after the messages
	/// queued before it.
	/// </summary>
	public static void show_message(string text, float seconds = 3f, bool queue_if_showing = true, bool log_message = true)
	{
		if (log_message)
		{
			Debug.Log("StatusMessage: " + text);
		}
		Instance.show(new Message { Text = text, Seconds = seconds }, queue_if_showing);
	}

	private void show(Message message, bool queue_if_showing)
	{
		if (m_showing != null && !queue_if_showing)
		{
			StopCoroutine(m_showing);
			m_showing = null;
			m_queue.Clear();
		}
		m_queue.Enqueue(message);
		if (m_showing == null)
		{
			m_showing = StartCoroutine(show_queued_messages());
		}
	}

	private IEnumerator show_queued_messages()
	{
		while (m_queue.Count > 0)
		{
			Message message = m_queue.Dequeue();
			m_label.text = message.Text;
			m_label.enabled = true;
			yield return new WaitForSecondsRealtime(message.Seconds);
		}
		m_label.text = string.Empty;
		m_label.enabled = false;
		m_showing = null;
	}
}
