/// <summary>
/// The kinds of reward the shop, the login reward and the win page grant.
/// </summary>
public enum RewardType
{
    Coin,
    Hammer,
    Cross,
    Colorful,
    AllProp,
    UnLimitPower,
    RemoveAD,
}
