/// <summary>
/// The ids of the named SDK messages. (The code also sends literal ids: 3 rewarded video, 5 close
/// native ad, 17 show native ad, 39 purchase, 43 pay statistics.)
/// </summary>
public static class SDKMsgID
{
    public const int ShowMore = 10;
    public const int ShowRank = 11;
    public const int Score = 12;
    public const int Rate = 13;
    public const int InAndroid = 14;
    public const int InterstitialGift = 15;
    public const int RemoveAds = 16;
    public const int HomeShowInterstitial = 18;
    public const int Event = 19;
}
