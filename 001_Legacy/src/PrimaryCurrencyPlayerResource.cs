/// <summary>
/// Primary currency resource whose init seeds SaveKey from the older coins key, or from the AB
/// starting amount when SaveKey is missing, deletes the old key once SaveKey exists, and then runs
/// the base init.
/// </summary>
public class PrimaryCurrencyPlayerResource : PlayerResource
{
    public override void init()
    {
        int starting_amount = ((ABVariable<int>)ABVariables.PRIMARY_CURRENCY_STARTING_AMOUNT).Value;

        int player_coins = SaveSystemHelper.get_int(
            GameSaveKeys.get_save_key(GameSaveKeys.Ids.PlayerCoins), 
            starting_amount);
        if (! SaveSystemHelper.has_key(SaveKey))
        {
            SaveSystemHelper.set_int(SaveKey, player_coins);
        }
        else
        {
            SaveSystemHelper.delete_key(GameSaveKeys.get_save_key(GameSaveKeys.Ids.PlayerCoins));
        }
        
        base.init();
    }
}
