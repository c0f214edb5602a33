using System;
using UnityEngine;

/// <summary>
/// The shop dialog. open_shop opens it (ShopManager names its prefab) remembering where it was
/// opened from; while it is open IsVisible is true, and its opening and closing are announced
/// with that source.
/// </summary>
public class DialogShop : MonoBehaviour
{
	public static event Action<ShopDisplaySource> on_shop_opened_event;
	public static event Action<ShopDisplaySource> on_shop_dialog_closed_event;

	private static DialogShop s_open_shop = null;

	public static ShopDisplaySource Source { get; private set; } = ShopDisplaySource.Invalid;

	public static bool IsVisible
	{
		get { return s_open_shop != null; }
	}

	public static void open_shop(ShopDisplaySource source)
	{
		if (IsVisible)
		{
			return;
		}
		Source = source;
		MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(MonoBehaviourSingleton<ShopManager>.Instance.ShopDialogResourceId);
	}

	/// <summary>
	/// Opens the shop from a source named by text; a name that is not a ShopDisplaySource counts as
	/// Invalid.
	/// </summary>
	public static void open_shop(string source)
	{
		ShopDisplaySource display_source;
		open_shop(Enum.TryParse(source, out display_source) ? display_source : ShopDisplaySource.Invalid);
	}

	public static void close_shop()
	{
		if (IsVisible)
		{
			MonoBehaviourSingleton<DialogManager>.Instance.close(s_open_shop.gameObject);
		}
	}

	private void Awake()
	{
		s_open_shop = this;
		on_shop_opened_event?.Invoke(Source);
	}

	private void OnDestroy()
	{
		if (s_open_shop == this)
		{
			s_open_shop = null;
			on_shop_dialog_closed_event?.Invoke(Source);
		}
	}
}
