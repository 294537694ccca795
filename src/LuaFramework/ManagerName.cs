/// <summary>
/// Names the managers are registered under in AppFacade.
/// </summary>
public static class ManagerName
{
    public const string IAPManager = "IAPManager";
}
