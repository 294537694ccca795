// The data of most SDK messages and of the SDK's answers (Resp: 1 done, 0 not).
public class SDKData
{
    public int ID;
    public string stringValue;
    public int intValue;
    public int Resp;
}
