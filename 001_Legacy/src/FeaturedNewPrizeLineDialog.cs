using UnityEngine;

/// <summary>
/// The dialog that presents a newly added prize line: it shows the line's name
/// ("FeaturedNewPrizeLine.Name") and marks the line's dialog as shown, so it comes once.
/// </summary>
public class FeaturedNewPrizeLineDialog : MonoBehaviour
{
	public void set_prize_line(Collection prize_line)
	{
		NamedValueRegistry.Root.set_string("FeaturedNewPrizeLine.Name", prize_line.DisplayName);
		prize_line.FeaturedNewPrizeLineDialogEnabled = false;
	}
}
