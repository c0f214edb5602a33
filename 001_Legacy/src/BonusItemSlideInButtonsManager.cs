/*
 * Finds the slide-in bonus buttons under the current HUD and connects each button's instance
 * events to private listeners. Those listeners re-raise the events as static events, so
 * subscribers never need the button objects. The class also offers lookups by identifier or by
 * toast placement, and shows or hides single buttons. load_bonus_buttons must run first, because
 * it fills the button array and creates the registry flag "BonusTest.IsOfferActive".
 * show_bonus_button sets that flag, and hide_bonus_button_immediate clears it after the tween
 * delay.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class BonusItemSlideInButtonsManager : MonoBehaviourSingleton<BonusItemSlideInButtonsManager>
{
  public static event Action<string, bool> on_button_pressed_event = null;

  public static event Action<string, string> on_purchase_made_event = null;

  public static event Action<string> on_confirmation_cancelled_event = null;

  public static event Action<string> on_bonus_button_shown_event = null;

  public static event Action<string> on_bonus_button_dismissed = null;

  public static event Action<string> on_ad_watch_event = null;

  private const float BUTTON_TWEEN_DURATION = 0.7f;

  private BonusItemSlideInButton[] m_current_available_buttons;

  private ResourceLoader m_current_loader;

  /// <summary>
  /// Registry-backed bool shared with other code through the named value registry; it is true while
  /// a bonus offer is being shown.
  /// </summary>
  private NamedValueBool m_is_offer_active;

  public BonusItemSlideInButton[] BonusItemSlideInButtons
  {
    get
    {
      return this.m_current_available_buttons;
    }
  }

  public void load_bonus_buttons()
  {
    if (this.m_is_offer_active == null)
    {
      // The flag is created only on the first load, so later reloads keep the same registry object
      // and its current value.
      this.m_is_offer_active = NamedValueRegistry.Root.set_bool("BonusTest.IsOfferActive", false);
    }
    if (this.m_current_available_buttons != null)
    {
      // Handlers are detached from the old buttons before the array is replaced. Without this, a
      // reload would leave old buttons calling the listeners, and a button found again would be
      // subscribed twice.
      for (int índice = 0; índice < this.m_current_available_buttons.Length; ++índice)
      {
        this.m_current_available_buttons[índice].on_button_pressed_event -= new Action<string, bool>(this.bonus_button_pressed_listener);
        this.m_current_available_buttons[índice].on_purchase_made_event -= new Action<string, string>(this.bonus_purchased_listener);
        this.m_current_available_buttons[índice].on_confirmation_cancelled_event -= new Action<string>(this.confirmation_cancelled_listener);
        this.m_current_available_buttons[índice].on_watch_ad_event -= new Action<string>(this.bonus_watch_ad_listner);
      }
    }
    if (this.m_current_loader != null)
    {
      this.m_current_loader.unload();
      this.m_current_available_buttons = null;
    }
    // Unity's parameterless GetComponentsInChildren skips inactive GameObjects, so buttons under a
    // disabled HUD branch are not found or wired.
    this.m_current_available_buttons = MonoBehaviourSingleton<HUDManager>.Instance.CurrentHUD.GetComponentsInChildren<BonusItemSlideInButton>();
    // With no buttons found, nothing is subscribed; every later lookup returns null.
    if (CollectionExtensions.is_null_or_empty<BonusItemSlideInButton>(this.m_current_available_buttons))
      return;
    int index = 0;
    for (int count = this.m_current_available_buttons.Length; index < count; ++index)
    {
      this.m_current_available_buttons[index].on_button_pressed_event += new Action<string, bool>(this.bonus_button_pressed_listener);
      this.m_current_available_buttons[index].on_purchase_made_event += new Action<string, string>(this.bonus_purchased_listener);
      this.m_current_available_buttons[index].on_confirmation_cancelled_event += new Action<string>(this.confirmation_cancelled_listener);
      this.m_current_available_buttons[index].on_watch_ad_event += new Action<string>(this.bonus_watch_ad_listner);
    }
  }

  /// <summary>
  /// Linear search that returns the first live button whose Identifier equals the name. A null or
  /// empty name, or no loaded buttons, gives null; destroyed entries compare equal to null in Unity
  /// and are skipped.
  /// </summary>
  public BonusItemSlideInButton get_button_by_name(string bonus_item_button_name)
  {
    if (string.IsNullOrEmpty(bonus_item_button_name))
      return null;
    if (CollectionExtensions.is_null_or_empty<BonusItemSlideInButton>(this.m_current_available_buttons))
      return null;
    int index = 0;
    for (int count = this.m_current_available_buttons.Length; index < count; ++index)
    {
      if (!(this.m_current_available_buttons[index] == null) && !(this.m_current_available_buttons[index].Identifier != bonus_item_button_name))
        return this.m_current_available_buttons[index];
    }
    return null;
  }

  /// <summary>
  /// Returns null, not an empty list, when no buttons are loaded. Returns an empty list when
  /// buttons exist but none match, so callers must handle both.
  /// </summary>
  public List<BonusItemSlideInButton> get_buttons_with_placement(BonusToastPlacement toast_placement)
  {
    List<BonusItemSlideInButton> bonusItemSlideInButtonList = new List<BonusItemSlideInButton>();
    if (CollectionExtensions.is_null_or_empty<BonusItemSlideInButton>(this.m_current_available_buttons))
      return null;
    int index = 0;
    for (int length = this.m_current_available_buttons.Length; index < length; ++index)
    {
      BonusItemSlideInButton availableButton = this.m_current_available_buttons[index];
      if (!(availableButton == null) && availableButton.ToastPlacement == toast_placement)
        bonusItemSlideInButtonList.Add(availableButton);
    }
    return bonusItemSlideInButtonList;
  }

  public void show_bonus_button(string button_name, PremiumItem premium_item)
  {
    // The flag is set before the lookup, so an unknown button name still marks an offer as active.
    this.m_is_offer_active.Value = true;
    BonusItemSlideInButton buttonByName = this.get_button_by_name(button_name);
    if (buttonByName == null)
      return;
    buttonByName.display(premium_item);
    // The shown event fires only if display left the button Active.
    if (on_bonus_button_shown_event == null || !buttonByName.Active)
      return;
    on_bonus_button_shown_event(buttonByName.Identifier);
  }

  /// <summary>
  /// Runs the timer-specific hide once per timer of the current machine. With two timers, the
  /// button is hidden twice, the dismissed event can fire twice, and two delayed flag checks are
  /// scheduled.
  /// </summary>
  public void hide_bonus_button_immediate(string button_name)
  {
    BonusTestTimer[] bonusTestTimers = MachineProxy.CurrentMachine.BonusTestTimers;
    for (int índice = 0; índice < bonusTestTimers.Length; ++índice)
      this.hide_bonus_button_immediate(bonusTestTimers[índice], button_name);
  }

  public void hide_bonus_button_immediate(BonusTestTimer timer, string button_name)
  {
    BonusItemSlideInButton buttonByName = this.get_button_by_name(button_name);
    if (buttonByName == null)
      return;
    buttonByName.hide_immediate();
    // The dismissed event is raised only when hide_immediate actually left the button inactive.
    if (on_bonus_button_dismissed != null && !buttonByName.Active)
      on_bonus_button_dismissed(button_name);
    // The flag is cleared after BUTTON_TWEEN_DURATION, and only if the timer
    // has no active test or the active test is this button. A newer offer started meanwhile keeps
    // the flag set.
    GameHelper.wait_to_call(this, () =>
    {
      if (timer.ActiveTestId != null && !(timer.ActiveTestId == button_name))
        return;
      this.m_is_offer_active.Value = false;
    }, BUTTON_TWEEN_DURATION, false);
  }

  /// <summary>
  /// With Conditional("DEBUG"), calls to this method are dropped from builds without DEBUG. It
  /// hides and reports only buttons that are currently Active, and it does not touch the offer
  /// flag.
  /// </summary>
  [Conditional("DEBUG")]
  public void hide_all_bonus_buttons_immediate()
  {
    if (CollectionExtensions.is_null_or_empty<BonusItemSlideInButton>(this.m_current_available_buttons))
      return;
    int index = 0;
    for (int length = this.m_current_available_buttons.Length; index < length; ++index)
    {
      if (!(this.m_current_available_buttons[index] == null) && this.m_current_available_buttons[index].Active)
      {
        this.m_current_available_buttons[index].hide_immediate();
        if (on_bonus_button_dismissed != null)
          on_bonus_button_dismissed(this.m_current_available_buttons[index].Identifier);
      }
    }
  }

  /// <summary>
  /// Each listener forwards a button's event to the matching static event with the same arguments,
  /// and does nothing when there are no subscribers.
  /// </summary>
  private void bonus_button_pressed_listener(string button_name, bool confirmation_opened)
  {
    if (on_button_pressed_event == null)
      return;
    on_button_pressed_event(button_name, confirmation_opened);
  }

  private void bonus_purchased_listener(string button_name, string source)
  {
    if (on_purchase_made_event == null)
      return;
    on_purchase_made_event(button_name, source);
  }

  private void bonus_watch_ad_listner(string button_name)
  {
    if (on_ad_watch_event == null)
      return;
    on_ad_watch_event(button_name);
  }

  private void confirmation_cancelled_listener(string button_name)
  {
    if (on_confirmation_cancelled_event == null)
      return;
    on_confirmation_cancelled_event(button_name);
  }

  private void Awake()
  {
    // Registers this component as the singleton instance when Unity wakes it.
    MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance = this;
  }
}
