/*
 * During Awake, sets enabled to true on every component in the serialized array, in array order.
 */
using UnityEngine;

public class ActivateMonoBehavioursOnAwake : MonoBehaviour
{
    [SerializeField] private MonoBehaviour[] m_monobehaviours;

    void Awake()
    {
        for(int i = 0; i < m_monobehaviours.Length; ++i)
        {
            m_monobehaviours[i].enabled = true;
        }
    }
}
