/*
 * Decides whether a time-limited boost sale is running from A/B variables: an enabled flag, a
 * percentage, and start and end date strings. init loads these and publishes the percentage and
 * the active state to the named value registry. When the sale window is valid, init also hooks the
 * app resume event. On each new session the active state is recomputed, and a static event fires
 * when it flips. Set IsEnabled only after init, because its setter writes the registry value that
 * init creates.
 */
using System;
using UnityEngine;

public class BonusItemsSale : MonoBehaviourSingleton<BonusItemsSale>
{
  public static event Action on_boost_sale_changed_event = null;

  private NamedValueBool m_boost_sale_active;

  private bool m_boost_sale_enabled;

  private bool m_is_hooked_up;

  public DateTime StartDate { get; set; }

  public DateTime EndDate { get; set; }

  public float BoostSalePercentage
  {
    get
    {
      return ABVariables.BOOST_SALE_PERCENTAGE_VALUE.Value;
    }
  }

  /// <summary>
  /// True only while the sale is enabled and the local time is within StartDate to EndDate, with
  /// both ends inclusive.
  /// </summary>
  public bool IsBoostSaleActive
  {
    get
    {
      if (!this.m_boost_sale_enabled)
        return false;
      DateTime now = DateTime.Now;
      if (now >= this.StartDate)
        return now <= this.EndDate;
      return false;
    }
  }

  public bool IsEnabled
  {
    get
    {
      return this.m_boost_sale_enabled;
    }
    set
    {
      this.m_boost_sale_enabled = value;
      if (value)
        this.try_to_activate();
      this.update_boost_sale();
    }
  }

  public void init()
  {
    this.m_boost_sale_enabled = ABVariables.BOOST_SALE_ENABLED.Value;
    // The fraction is stored as a whole percent: 0.25 becomes 25.
    NamedValueRegistry.Root.set_int("Boost.SalePercentage", Mathf.RoundToInt(ABVariables.BOOST_SALE_PERCENTAGE_VALUE.Value * 100f));
    DateTime result1;
    // A failed parse leaves DateTime.MinValue, which try_to_activate treats as having no sale
    // window.
    DateTime.TryParse(ABVariables.BOOST_SALE_START_DATE.Value, out result1);
    DateTime result2;
    DateTime.TryParse(ABVariables.BOOST_SALE_END_DATE.Value, out result2);
    this.StartDate = result1;
    this.EndDate = result2;
    this.try_to_activate();
    this.m_boost_sale_active = NamedValueRegistry.Root.set_bool("Boost.SaleActive", this.IsBoostSaleActive);
  }

  /// <summary>
  /// Hooks the resume listener only when the sale is enabled, both dates parsed, and the start is
  /// before the end. m_is_hooked_up prevents a second subscription, and this class has no code that
  /// removes it.
  /// </summary>
  public void try_to_activate()
  {
    if (this.m_boost_sale_enabled && !(this.StartDate == DateTime.MinValue) && (!(this.EndDate == DateTime.MinValue) && !(this.StartDate >= this.EndDate)))
    {
      if (this.m_is_hooked_up)
        return;
      SessionManager.OnApplicationResumeEvent += new Action<bool>(this.on_application_resume_listener);
      this.m_is_hooked_up = true;
    }
  }

  /// <summary>
  /// Compares the old registry value with the new one. For example, a resume after EndDate turns
  /// true into false and fires the event once.
  /// </summary>
  private void update_boost_sale()
  {
    bool wasBoostSaleActive = this.m_boost_sale_active.Value;
    this.m_boost_sale_active.Value = this.IsBoostSaleActive;
    if (BonusItemsSale.on_boost_sale_changed_event == null || wasBoostSaleActive == this.m_boost_sale_active.Value)
      return;
    BonusItemsSale.on_boost_sale_changed_event();
  }

  private void on_application_resume_listener(bool is_new_session)
  {
    // A resume that is not a new session leaves the sale state as it was until the next new
    // session or IsEnabled change.
    if (!is_new_session)
      return;
    this.update_boost_sale();
  }

  private void Awake()
  {
    MonoBehaviourSingleton<BonusItemsSale>.Instance = this;
  }
}
