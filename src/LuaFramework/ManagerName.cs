// Names the managers are registered under in AppFacade.
public static class ManagerName
{
    public const string IAPManager = "IAPManager";
}
