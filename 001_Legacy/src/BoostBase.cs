/*
 * Base for every boost component. It holds the inspector-set display name, info text, rarity,
 * premium cost and sprite name. It declares the trigger, init, load and save hooks that
 * BoostManager drives, and SaveKeyPrefix names each boost's saved keys.
 */
using UnityEngine;

public abstract class BoostBase : MonoBehaviour
{
    protected const string DOT = ".";

    [SerializeField]
    private string m_display_name;
    [SerializeField]
    private string m_info_text;
    [SerializeField]
    private BoostRarity m_rarity;

    private string m_display_cost_premium;

    public abstract string SaveKeyPrefix { get; }

    public abstract void trigger();

    public abstract void init();

    public abstract void load();

    public abstract void save();

    protected BoostBase()
    {

    }

    /// <summary>
    /// Caches the cost text once; a subclass that overrides Awake must call this base, or
    /// DisplayCostPremium stays null.
    /// </summary>
    protected virtual void Awake()
    {
        m_display_cost_premium = m_cost_premium.ToString();
    }

    public string DisplayName { get { return m_display_name; } }

    public string InfoText { get { return m_info_text; } }

    public BoostRarity Rarity { get { return m_rarity; } }

    [SerializeField]
    private int m_cost_premium = 10;
    public int CostPremium { get { return m_cost_premium; } }

    [SerializeField]
    private string m_sprite_name = "Coin_Gift";
    public string SpriteName { get { return m_sprite_name; } }

    public string DisplayCostPremium { get { return m_display_cost_premium; } }
}
