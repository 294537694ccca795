/// <summary>
/// Records that ads are removed and tells the SDK.
/// </summary>
public class RemoveADCommand : ICommand
{
    public void Execute(IMessage message)
    {
        InitScript.SetRemoveAds(true);
        AppFacade.Instance.GetManager<SDKManager>("SDKManager").CallSDK(SDKMsgID.RemoveAds);
    }
}
