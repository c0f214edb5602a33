/*
 * Drops a set number of giant coins one at a time, with a fixed pause after each one, including
 * the last. With the defaults, 5 coins at 1 s keep the sequence, and any queued trigger, waiting
 * about 5 s.
 */
using System.Collections;
using UnityEngine;

public sealed class InstantBoostGiantCoinShower : InstantBoostBase
{
    public const string SAVE_KEY_PREFIX = "InstantBoostGiantCoinShower";
    public const int DEFAULT_NUM_COINS = 5;

    [SerializeField]
    private float m_delay_in_seconds = 1.0f;
    [SerializeField]
    private int m_num_coins = DEFAULT_NUM_COINS;

    private WaitForSeconds m_wait;

    public InstantBoostGiantCoinShower()
    {

    }

    public override string SaveKeyPrefix { get { return SAVE_KEY_PREFIX; } }

    public override void init()
    {
        base.init();

        m_wait = new WaitForSeconds(m_delay_in_seconds);
    }

    protected override IEnumerator on_activate_coroutine(Machine machine)
    {
        for (int i = 0; i < m_num_coins; ++i)
        {
            Singleton<CoinEffectDropGiant>.Instance.apply_immediately();

            yield return m_wait;
        }
    }
}
