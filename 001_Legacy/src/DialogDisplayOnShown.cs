/*
 * Turns off this object's own widgets and renderers when its dialog starts hiding, and turns them
 * back on when on_shown fires; the GameObject itself stays active.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogDisplayOnShown : MonoBehaviour, IDialogCallbacks
{
	private void set_visibility( bool is_visible )
	{
		// GetComponents reads only this GameObject, so children keep their enabled state.
		foreach( UIWidget widget in gameObject.GetComponents<UIWidget>() )
		{
			widget.enabled = is_visible;
		}

		foreach( Renderer renderer in gameObject.GetComponents<Renderer>() )
		{
			renderer.enabled = is_visible;
		}
	}


	void IDialogCallbacks.on_shown()
	{
		set_visibility( true );
	}
	
	void IDialogCallbacks.on_hiding()
	{
		set_visibility( false );
	}

	void IDialogCallbacks.on_parameters( Dictionary<DialogParamType, object> param_list ) {}
	void IDialogCallbacks.on_create() {}
	void IDialogCallbacks.on_destroy() {}
	void IDialogCallbacks.on_enable() {}
	void IDialogCallbacks.on_disable() {}
	void IDialogCallbacks.on_showing() {}
	void IDialogCallbacks.on_covering() {}
	void IDialogCallbacks.on_covered() {}
	void IDialogCallbacks.on_uncovering() {}
	void IDialogCallbacks.on_uncovered() {}
	void IDialogCallbacks.on_hidden() {}
}
