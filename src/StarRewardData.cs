/// <summary>
/// Which star reward the star rewards page shows: the level group (20 levels each) and the reward
/// (0..2) within it.
/// </summary>
public class StarRewardData
{
    public int group;
    public int index;

    public StarRewardData(int group, int index)
    {
        this.group = group;
        this.index = index;
    }
}
