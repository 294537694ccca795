using Newtonsoft.Json;

/// <summary>
/// Talks to the native SDK: sends messages (data as JSON) and handles its answers: a paid purchase
/// grants its goods, an interstitial gift's answer goes to the pages as "InterstitialGiftResp".
/// </summary>
public class SDKManager : Manager
{
    private const int PURCHASE_ID = 39;

    void Awake()
    {
        NativeSdk.OnAnswer = OnAnswer;
    }

    public void CallSDK(MsgInfo msg)
    {
        string json = msg.data == null ? null : JsonConvert.SerializeObject(msg.data);
        NativeSdk.Call(msg.ID, json);
    }

    public void CallSDK(int id)
    {
        CallSDK(new MsgInfo(id, null));
    }

    /// <summary>
    /// Turns the interstitial ad on the home screen on or off.
    /// </summary>
    public void setHomeShowInterstitial(bool show)
    {
        SDKData data = new SDKData();
        data.ID = SDKMsgID.HomeShowInterstitial;
        data.intValue = show ? 1 : 0;
        CallSDK(new MsgInfo(data.ID, data));
    }

    private void OnAnswer(int id, string json)
    {
        SDKData data = JsonConvert.DeserializeObject<SDKData>(json);
        if (id == PURCHASE_ID)
        {
            // Resp 1: paid; 0: not paid, nothing is granted.
            if (data.Resp == 1)
            {
                AppFacade.Instance.GetManager<IAPManager>(ManagerName.IAPManager).HandleCoinsRequest(data.stringValue);
            }
        }
        else if (id == SDKMsgID.InterstitialGift)
        {
            AppFacade.Instance.SendMessageCommand("InterstitialGiftResp", data);
        }
    }
}
