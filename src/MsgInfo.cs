/// <summary>
/// A message to the native SDK: its id and data (sent as JSON).
/// </summary>
public class MsgInfo
{
    public int ID;
    public object data;

    public MsgInfo(int id, object data)
    {
        this.ID = id;
        this.data = data;
    }
}
