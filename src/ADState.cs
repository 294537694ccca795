/// <summary>
/// Asks the native SDK which ads and offers are ready.
/// </summary>
public static class ADState
{
    public static bool hasMore()
    {
        return NativeSdk.HasMore();
    }

    public static bool hasVideo(string placement)
    {
        return NativeSdk.HasVideo(placement);
    }

    public static bool hasNative(string placement)
    {
        return NativeSdk.HasNative(placement);
    }

    public static bool hasOffer(int type, bool flag)
    {
        return NativeSdk.HasOffer(type, flag);
    }

    public static bool hasInterstitialGift(string placement)
    {
        return NativeSdk.HasInterstitialGift(placement);
    }
}
