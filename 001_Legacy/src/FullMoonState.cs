/// <summary>
/// One state of the full moon mode: what happens on entering it and each frame while in it.
/// </summary>
public abstract class FullMoonState
{
	public abstract void begin_state();

	public abstract FullMoonStateIDs get_state_name();

	/// <summary>
	/// While the mode runs its time goes down.
	/// </summary>
	public virtual void update(float delta_time)
	{
		FullMoonMode.Instance.FullMoonModeTimeRemaining = UnityEngine.Mathf.Max(0.0f, FullMoonMode.Instance.FullMoonModeTimeRemaining - delta_time);
	}
}
