/*
 * Forwards a named animation event, with a fixed parameter and object, to a callback registry:
 * either the default registry or the registries found from this object.
 */
using UnityEngine;

public class CallbackRegistryAnimationEventReceiver : MonoBehaviour
{
	[SerializeField] private int m_callback_parameter;
	[SerializeField] private GameObject m_callback_object;
	[SerializeField] private bool m_use_default_registry;
	
	private ICallbackRegistry m_callback_registry;
	
	public void on_animation_event_receiver(string call_back_name)
	{
		if (string.IsNullOrEmpty(call_back_name))
		{
			return;
		}
		
		if (m_use_default_registry)
		{
			DefaultCallbackRegistry.Instance.call(call_back_name, m_callback_parameter, m_callback_object);
			return;
		}
		
		if (m_callback_registry == null)
		{
			m_callback_registry = CallbackRegistry.find_registry(gameObject);
			if (m_callback_registry == null)
			{
				return;
			}
		}
		
		// Starts at the cached first registry and asks for the next one after each, stopping at
		// the first whose call reports that it handled the name.
		for (ICallbackRegistry registry = m_callback_registry; registry != null; registry = CallbackRegistry.find_registry(gameObject, registry))
		{
			if (registry.call(call_back_name, m_callback_parameter, m_callback_object))
			{
				// A callback was made!			
				break;
			}
		}
	}
}
