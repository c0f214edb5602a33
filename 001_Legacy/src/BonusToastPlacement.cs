/// <summary>
/// The side of the HUD a bonus toast slides in from; each BonusTestTimer shows the toasts of its
/// side.
/// </summary>
public enum BonusToastPlacement
{
	Left,
	Right
}
