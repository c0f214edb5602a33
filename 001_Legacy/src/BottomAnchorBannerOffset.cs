/*
 * When ads have been removed by purchase, clears the vertical relative offset of a bottom-side
 * anchor on this object each time it is enabled.
 */
using UnityEngine;

public class BottomAnchorBannerOffset : MonoBehaviour {
	
	void OnEnable ()
	{
		if (ShopManager.RemoveAdsPurchased)
		{
			UIAnchor anchor = gameObject.GetComponent<UIAnchor>();
			if (anchor != null)
			{
				if (anchor.side == UIAnchor.Side.BottomLeft ||
					anchor.side == UIAnchor.Side.Bottom ||
					anchor.side == UIAnchor.Side.BottomRight)
				{
					anchor.relativeOffset.y = 0.0f;
				}
			}
		}
	}
}
