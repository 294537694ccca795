/// <summary>
/// The SDK messages the login page names by type. The login page hands the score with ShowRankPanel
/// and then asks UploadScore, the same two calls the home page makes: the score, then the
/// leaderboard.
/// </summary>
public enum SDKType
{
    ShowMore = SDKMsgID.ShowMore,
    ShowRankPanel = SDKMsgID.Score,
    UploadScore = SDKMsgID.ShowRank,
}
