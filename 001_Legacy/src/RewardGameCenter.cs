/// <summary>
/// A reward that ignores the reward level and only notifies the game center item handler that an
/// object was received.
/// </summary>
public class RewardGameCenter : RewardBase
{
    public override string NameSingular { get { return "Game Center";  } }
    public override string NamePlural   { get { return "Game Center";  } }

    public override void give_reward(int reward_level = 0)
    {
        GameCenterItemHandler.Instance.game_center_object_recieved();
    }
}
