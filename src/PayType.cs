/// <summary>
/// The kinds of offer the SDK is asked about.
/// </summary>
public enum PayType
{
    FreeCoins,
}
