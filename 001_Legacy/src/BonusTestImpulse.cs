/// <summary>
/// Reports metrics under a fixed identifier string. The modifier is the SystemID of
/// ImpulseSavePremiumItem.ItemToSave, or "Null" when there is none. conditions_are_met keeps the
/// base result of false.
/// </summary>
public class BonusTestImpulse : BonusTest
{
  public override string MetricsIdentifier
  {
    get
    {
      return "DDSaveToaster";
    }
  }

  public override string MetricsModifier
  {
    get
    {
      if (ImpulseSavePremiumItem.ItemToSave == null)
        return "Null";
      return ImpulseSavePremiumItem.ItemToSave.SystemID;
    }
  }
}
