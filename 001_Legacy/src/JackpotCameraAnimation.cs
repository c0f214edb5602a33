using System.Collections;
using UnityEngine;

/// <summary>
/// The jackpot machine's camera move between the board and the slot machine above it. While it
/// moves IsAnimating is on; IsViewingSlotMachine tells where it rests.
/// </summary>
public class JackpotCameraAnimation : MonoBehaviourSingleton<JackpotCameraAnimation>
{
	[SerializeField]
	private Transform m_camera = null;
	[SerializeField]
	private Transform m_board_view = null;
	[SerializeField]
	private Transform m_slot_machine_view = null;
	[SerializeField]
	private float m_seconds = 1.0f;

	public bool IsViewingSlotMachine { get; private set; }

	public bool IsAnimating { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void view_slot_machine(bool view)
	{
		if (IsAnimating || view == IsViewingSlotMachine)
		{
			return;
		}
		StartCoroutine(move(view ? m_slot_machine_view : m_board_view, view));
	}

	private IEnumerator move(Transform target, bool viewing_slot_machine)
	{
		IsAnimating = true;
		Vector3 start = m_camera != null ? m_camera.position : Vector3.zero;
		for (float elapsed = 0.0f; elapsed < m_seconds; elapsed += Time.deltaTime)
		{
			if (m_camera != null && target != null)
			{
				m_camera.position = Vector3.LerpUnclamped(start, target.position, elapsed / m_seconds);
			}
			yield return null;
		}
		if (m_camera != null && target != null)
		{
			m_camera.position = target.position;
		}
		IsViewingSlotMachine = viewing_slot_machine;
		IsAnimating = false;
	}
}
