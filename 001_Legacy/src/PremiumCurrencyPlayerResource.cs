/*
 * Premium currency resource that shows fixed names on vanilla builds and, before the base init,
 * moves a balance stored under an older save key into its own SaveKey.
 */
using UnityEngine;

public class PremiumCurrencyPlayerResource : PlayerResource
{
    public override string NameSingular
    {
        get
        {
            return Platforms.IsVanilla ? "Dozer Dollar" : base.NameSingular;
        }
    }

    public override string NamePlural
    {
        get
        {
            return Platforms.IsVanilla ? "Dozer Dollars" : base.NamePlural;
        }
    }

    public override void init()
    {
        int starting_amount = ((ABVariable<int>)ABVariables.PREMIUM_CURRENCY_STARTING_AMOUNT).Value;

        int player_dozer_dollars = SaveSystemHelper.get_int(
            GameSaveKeys.get_save_key(GameSaveKeys.Ids.PlayerDozerDollars),
            starting_amount);
        // When SaveKey is missing, the old balance is copied in, or the AB starting amount if
        // there is none; on a later init, once SaveKey exists, the old key is deleted.
        if (! SaveSystemHelper.has_key(SaveKey))
        {
            SaveSystemHelper.set_int(SaveKey, player_dozer_dollars);
        }
        else
        {
            SaveSystemHelper.delete_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.PlayerDozerDollars));
        }
        
        base.init();
    }
}
