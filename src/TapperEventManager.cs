/// <summary>
/// Sends the game's analytics events through the SDK (message SDKMsgID.Event: the event's name in
/// stringValue, its number, if any, in intValue).
/// </summary>
public class TapperEventManager : Manager
{
    public void SendEvent(string name)
    {
        SendEvent(name, 0);
    }

    /// <summary>
    /// How many purchases the player has made.
    /// </summary>
    public void PurchaseTimesTapper()
    {
        SendEvent("purchase_times", InitScript.GetTotalPayTimes());
    }

    /// <summary>
    /// How many levels a paying player has finished.
    /// </summary>
    public void PayUserFinishLevel()
    {
        SendEvent("pay_user_finish_level", InitScript.GetCurrentLevel() - 1);
    }

    /// <summary>
    /// Which coin package was bought.
    /// </summary>
    public void PurchaseGoldTapper(string skuid)
    {
        SendEvent("purchase_gold_" + skuid, 0);
    }

    /// <summary>
    /// The player entered a page; page names it (the shop sends "home").
    /// </summary>
    public void TapperEnterPage(string page)
    {
        SendEvent("enter_page_" + page, 0);
    }

    private void SendEvent(string name, int value)
    {
        SDKData data = new SDKData();
        data.ID = SDKMsgID.Event;
        data.stringValue = name;
        data.intValue = value;
        SDKMgr.CallSDK(new MsgInfo(data.ID, data));
    }
}
