// The SDK messages the login page names by type.
public enum SDKType
{
    ShowMore = SDKMsgID.ShowMore,
    ShowRankPanel = SDKMsgID.ShowRank,
    UploadScore = SDKMsgID.Score,
}
