/*
 * Inspector-set data for one boost-of-the-day candidate: the boost, its weight for random
 * selection, a base cost per crafting item tier and the reward granted, all exposed read-only.
 */
using UnityEngine;

public sealed class CraftingBoostOfTheDayWeightedData : MonoBehaviour, IWeightedObject
{
    [SerializeField] private BoostBase m_boost;
    [SerializeField] private float m_weight;

    /// <summary>
    /// A base cost of 0 means that tier is never charged; a non-zero super rare cost keeps the
    /// entry out of random picks until super rare is unlocked.
    /// </summary>
    [SerializeField] private int m_base_cost_common;
    [SerializeField] private int m_base_cost_uncommon;
    [SerializeField] private int m_base_cost_rare;
    [SerializeField] private int m_base_cost_super_rare;

    [SerializeField] private RewardBase m_reward;

    public BoostBase Boost
    {
        get { return m_boost; }
    }

    public float Weight
    {
        get { return m_weight; }
    }

    public int BaseCostCommon
    {
        get { return m_base_cost_common; }
    }

    public int BaseCostUncommon
    {
        get { return m_base_cost_uncommon; }
    }

    public int BaseCostRare
    {
        get { return m_base_cost_rare; }
    }

    public int BaseCostSuperRare
    {
        get { return m_base_cost_super_rare; }
    }

    public RewardBase Reward
    {
        get { return m_reward; }
    }
}
