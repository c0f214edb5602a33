/*
 * Base class for toast bonus tests. It holds serialized data: identifier, premium item, duration,
 * priority, display cooldown and flags, plus a legacy weight persisted per identifier. Awake loads
 * that weight and subscribes to the pre-save event so the weight is written back. Subclasses
 * override conditions_are_met, which is false here. is_overridden_by ranks two tests by explicit
 * priority first, with the legacy weight as a fallback.
 */
using System;
using UnityEngine;

public class BonusTest : MonoBehaviour
{
  /// <summary>
  /// The save key is "BonusTest." followed by the test's Identifier.
  /// </summary>
  protected static string s_base_save_key = "BonusTest.";
  public const int PRIORITY_UNASSIGNED = 0;
  [SerializeField]
  protected string m_identifier = "Unknown";
  [SerializeField]
  protected int m_default_weight = 20;
  [SerializeField]
  private PremiumItem m_premium_item;
  [SerializeField]
  private float m_bonus_duration = 8f;
  [SerializeField]
  private bool m_allow_override = true;
  [SerializeField]
  private int m_priority;
  [SerializeField]
  private int m_display_cooldown;
  [SerializeField]
  private bool m_can_be_repeated = true;
  [SerializeField]
  private bool m_wait_for_purchased = true;
  /// <summary>
  /// int.MinValue means the weight was never loaded, and save skips writing in that case. Subclass
  /// Awake overrides that don't call base.Awake leave it at this value.
  /// </summary>
  private int m_legacy_priority = int.MinValue;

  public PremiumItem PremiumItem
  {
    get
    {
      return this.m_premium_item;
    }
  }

  public string Identifier
  {
    get
    {
      return this.m_identifier;
    }
  }

  public int LastDisplayCountValue { get; set; }

  public virtual string MetricsIdentifier
  {
    get
    {
      return this.Identifier;
    }
  }

  public virtual string MetricsModifier
  {
    get
    {
      return string.Empty;
    }
  }

  public virtual int LegacyPriority
  {
    get
    {
      return this.m_legacy_priority;
    }
    set
    {
      this.m_legacy_priority = value;
    }
  }

  public virtual int Priority
  {
    get
    {
      return this.m_priority;
    }
    set
    {
      this.m_priority = value;
    }
  }

  public virtual int DisplayCooldown
  {
    get
    {
      return this.m_display_cooldown;
    }
    set
    {
      this.m_display_cooldown = value;
    }
  }

  public float Duration
  {
    get
    {
      return this.m_bonus_duration;
    }
    protected set
    {
      this.m_bonus_duration = value;
    }
  }

  public bool AllowsOverride
  {
    get
    {
      return this.m_allow_override;
    }
  }

  public bool CanBeRepeated
  {
    get
    {
      return this.m_can_be_repeated;
    }
  }

  /// <summary>
  /// The cooldown is counted in toasts shown, not in time. With a cooldown of 3, a last display at
  /// 5 and a counter of 8, 8 minus 5 is 3, so the cooldown has expired. Setting
  /// LastDisplayCountValue to minus the cooldown lets the first check pass at counter 0.
  /// </summary>
  public bool IsCooldownExpired
  {
    get
    {
      return BonusTestTimer.ToastCounter - this.LastDisplayCountValue >= this.DisplayCooldown;
    }
  }

  public bool WaitForPurchased
  {
    get
    {
      return this.m_wait_for_purchased;
    }
  }

  protected virtual void Awake()
  {
    this.load();
    Main.on_before_save_event += new Action(this.on_before_save_listener);
  }

  private void on_before_save_listener()
  {
    this.save();
  }

  public virtual bool conditions_are_met()
  {
    return false;
  }

  private void load()
  {
    // m_default_weight, 20 unless changed in the inspector, is used when no value was saved.
    this.LegacyPriority = SaveSystemHelper.get_int(BonusTest.s_base_save_key + this.Identifier, this.m_default_weight);
  }

  private void save()
  {
    if (this.LegacyPriority == int.MinValue)
      return;
    SaveSystemHelper.set_int(BonusTest.s_base_save_key + this.Identifier, this.LegacyPriority);
  }

  public virtual void bonus_shown()
  {
  }

  /// <summary>
  /// True means this test yields to test_to_compare. When both priorities are nonzero, the larger
  /// number yields, so priority 2 against 1 returns true. A test with a nonzero priority beats one
  /// with zero. When both are zero, this test yields if the other's legacy weight is higher. A
  /// false m_allow_override, a null test or the same test gives false.
  /// </summary>
  public bool is_overridden_by(BonusTest test_to_compare)
  {
    if (!this.m_allow_override || test_to_compare == null || test_to_compare == this)
      return false;
    if (test_to_compare.Priority != 0 && this.Priority != 0)
      return this.Priority > test_to_compare.Priority;
    if (test_to_compare.Priority == 0 && this.Priority != 0)
      return false;
    if (test_to_compare.Priority != 0 && this.Priority == 0)
      return true;
    return test_to_compare.LegacyPriority > this.LegacyPriority;
  }
}
