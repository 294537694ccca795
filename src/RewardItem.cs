/// <summary>
/// One reward: its kind and amount (unlimited lives in minutes).
/// </summary>
public class RewardItem
{
    public readonly RewardType type;
    public int count;

    public RewardItem(RewardType type, int count)
    {
        this.type = type;
        this.count = count;
    }
}
