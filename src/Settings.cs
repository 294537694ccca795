/// <summary>
/// Game-wide settings: the icons of the reward kinds.
/// </summary>
public static class Settings
{
    /// <summary>
    /// The Resources path of the reward kind's icon.
    /// </summary>
    public static string GetImagePathByType(RewardType type)
    {
        switch (type)
        {
            case RewardType.Coin:
                return "Textures/Rewards/coin";
            case RewardType.Hammer:
                return "Textures/Rewards/hammer";
            case RewardType.Cross:
                return "Textures/Rewards/cross";
            case RewardType.Colorful:
                return "Textures/Rewards/colorful";
            case RewardType.AllProp:
                return "Textures/Rewards/allprop";
            case RewardType.UnLimitPower:
                return "Textures/Rewards/unlimitpower";
            default:
                return "Textures/Rewards/removead";
        }
    }
}
