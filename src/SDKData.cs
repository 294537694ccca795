/// <summary>
/// The data of most SDK messages and of the SDK's answers (Resp: 1 done, 0 not).
/// </summary>
public class SDKData
{
    public int ID;
    public string stringValue;
    public int intValue;
    public int Resp;
}
