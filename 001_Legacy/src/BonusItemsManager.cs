/*
 * Holds the premium items passed to init and finds them by identifier to answer activation and
 * affordability checks. A purchase applies the item's effects, removes its premium currency cost,
 * marks the purchase complete, and then raises a static event with the item. After clear_items,
 * every lookup returns null until init runs again.
 */
using System;
using UnityEngine;

public class BonusItemsManager : MonoBehaviourSingleton<BonusItemsManager>
{
  public static Action<PremiumItem> on_bonus_purchased_event = null;

  private PremiumItem[] m_available_items;

  /// <summary>
  /// Passing null clears the list. Otherwise each item is initialised in array order.
  /// </summary>
  public void init(PremiumItem[] items)
  {
    this.m_available_items = items;
    if (this.m_available_items == null)
      return;
    int index = 0;
    for (int length = this.m_available_items.Length; index < length; ++index)
      this.m_available_items[index].init();
  }

  public void clear_items()
  {
    this.m_available_items = null;
  }

  /// <summary>
  /// Returns the first item whose Identifier equals the name, or null before init.
  /// </summary>
  public PremiumItem get_item(string name)
  {
    if (this.m_available_items == null)
      return null;
    int index = 0;
    for (int length = this.m_available_items.Length; index < length; ++index)
    {
      if (this.m_available_items[index].Identifier == name)
        return this.m_available_items[index];
    }
    return null;
  }

  public bool can_activate_power(string item_name)
  {
    PremiumItem premiumItem = this.get_item(item_name);
    if (premiumItem == null)
      return false;
    return premiumItem.can_activate();
  }

  public bool can_afford_power(string item_name)
  {
    PremiumItem premiumItem = this.get_item(item_name);
    if (premiumItem == null)
      return false;
    return premiumItem.can_afford();
  }

  public bool purchase_item(string item_name, string metrics_source)
  {
    PremiumItem premiumItem = this.get_item(item_name);
    // Only can_activate gates the purchase; an unknown item or a false check returns false and
    // charges nothing.
    if (premiumItem == null || !premiumItem.can_activate())
      return false;
    // The effects are applied before the currency is removed, and the event fires only after
    // purchase_completed.
    premiumItem.apply_effects();
    MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.PremiumCurrency, premiumItem.PremiumCurrencyCost, premiumItem.ChangeType, metrics_source, premiumItem.Identifier);
    premiumItem.purchase_completed();
    if (BonusItemsManager.on_bonus_purchased_event != null)
      BonusItemsManager.on_bonus_purchased_event(premiumItem);
    return true;
  }

  private void Awake()
  {
    MonoBehaviourSingleton<BonusItemsManager>.Instance = this;
  }
}
