/*
 * Holds a fixed crafting cost for one chest type and handles buying it: purchase checks
 * affordability, deducts all four crafting item tiers, raises on_purchase_event and reports
 * success. update_key_cost tracks whether the cost is affordable and raises a static event when a
 * chest turns from unaffordable to affordable.
 */
using System;

public class CraftingChest : IHasCraftingCost
{
    private CraftingCost m_cost;

    private bool m_can_purchase;

    public CraftingChest(CraftingChestManager.CraftingChestType chest_type, int common_key_cost, int uncommon_key_cost,
            int rare_key_cost, int super_rare_key_cost) : this(chest_type, new CraftingCost(common_key_cost, uncommon_key_cost, rare_key_cost, super_rare_key_cost))
    {
    }

    public CraftingChest(CraftingChestManager.CraftingChestType chest_type, CraftingCost cost)
    {
        ChestType = chest_type;
        m_cost = cost;
        // Starting affordability snapshot that update_key_cost compares against.
        m_can_purchase = m_cost.can_purchase();
    }

    /// <summary>
    /// Accessors are empty, so subscribing does nothing; the cost is set once in the constructor
    /// and nothing here changes it.
    /// </summary>
    public event Action on_refresh_cost_event
    {
        add { }
        remove { }
    }

    public event Action on_purchase_event;

    public CraftingChestManager.CraftingChestType ChestType { get; private set; }

    public CraftingCost Cost
    {
        get { return m_cost; }
    }

    public static event Action<CraftingChestManager.CraftingChestType> on_chest_ready_to_claim_event;

    /// <summary>
    /// Returns false with nothing deducted when the cost cannot be covered.
    /// </summary>
    public bool purchase()
    {
        if (!m_cost.can_purchase())
        {
            return false;
        }

        PlayerResourceManager playerResourceManager = MonoBehaviourSingleton<PlayerResourceManager>.Instance;

        playerResourceManager.remove_amount(PlayerResourceType.CraftingItemCommon, m_cost.Common, PlayerResourceChangeType.CraftingRewardPurchase, null, null);
        playerResourceManager.remove_amount(PlayerResourceType.CraftingItemUncommon, m_cost.Uncommon, PlayerResourceChangeType.CraftingRewardPurchase, null, null);
        playerResourceManager.remove_amount(PlayerResourceType.CraftingItemRare, m_cost.Rare, PlayerResourceChangeType.CraftingRewardPurchase, null, null);
        playerResourceManager.remove_amount(PlayerResourceType.CraftingItemSuperRare, m_cost.SuperRare, PlayerResourceChangeType.CraftingRewardPurchase, null, null);

        if (on_purchase_event != null)
        {
            on_purchase_event();
        }

        return true;
    }

    /// <summary>
    /// Only the four crafting item types trigger a recheck; any other resource type is ignored.
    /// </summary>
    public void update_key_cost(PlayerResourceType resource_type, int new_amount)
    {
        switch (resource_type)
        {
            case PlayerResourceType.CraftingItemCommon:
            case PlayerResourceType.CraftingItemUncommon:
            case PlayerResourceType.CraftingItemRare:
            case PlayerResourceType.CraftingItemSuperRare:
                {
                    // Holds the negation of the earlier state, so it is true when the chest was
                    // not affordable before this change.
                    bool canPurchasePrevious = !m_can_purchase;
                    m_can_purchase = m_cost.can_purchase();

                    // !!! NOTE: This MUST be below the statement that sets 'm_can_purchase' to include any other statements before or after the set.
                    if (m_can_purchase && canPurchasePrevious && on_chest_ready_to_claim_event != null)
                    {
                        // Fires only on that transition, unaffordable before and affordable now;
                        // further changes while still affordable raise nothing.
                        on_chest_ready_to_claim_event(ChestType);
                    }

                    break;
                }

            default: break;
        }
    }
}
