/*
 * Serializable inspector data for one login reward day: its day number, its frame and label
 * sprites, and its rewards, each with an icon, an ID string and a count.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LoginRewardInfo {
    public Sprite textImage;
    public Sprite FrameImage;
	public int theDay;
    public RewardInfo[] rewards;
}

[System.Serializable]
public class RewardInfo
{
    public Sprite ContentImage;
    public string rewardID;
    public int rewardCount;
}
