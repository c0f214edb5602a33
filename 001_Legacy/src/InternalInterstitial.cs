using UnityEngine;

/// <summary>
/// One of the maker's own interstitials (an offer shown as an ad). Showing it counts it as open
/// (IsShowingAny tells whether any is) until it is dismissed or fails to show; a button pressed on
/// it is recorded.
/// </summary>
public abstract class InternalInterstitial
{
	private static int s_num_showing;

	public static bool IsShowingAny
	{
		get { return s_num_showing > 0; }
	}

	public abstract string Identifier { get; }

	public bool IsShowing { get; private set; }

	public virtual bool can_show()
	{
		return !IsShowingAny;
	}

	public virtual void show(string placement_alias, string placement_id)
	{
		if (!IsShowing)
		{
			IsShowing = true;
			s_num_showing++;
		}
	}

	public void dismiss()
	{
		if (IsShowing)
		{
			IsShowing = false;
			s_num_showing--;
		}
	}

	protected void on_fail(string placement_alias, string placement_id)
	{
		Debug.Log(string.Format("InternalInterstitial {0} failed to show for {1} ({2})", Identifier, placement_alias, placement_id));
		dismiss();
	}

	protected void on_click(string button_id)
	{
		Debug.Log(string.Format("InternalInterstitial {0}: {1} pressed", Identifier, button_id));
	}
}
