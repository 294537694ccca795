/// <summary>
/// The pay statistics sent to the SDK after a purchase (id 43).
/// </summary>
public class PayData
{
    public int ID;
    public int source;
    public float payMoney;
    public int coinCount;
    public string productID;
}
