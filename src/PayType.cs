// The kinds of offer the SDK is asked about.
public enum PayType
{
    FreeCoins,
}
