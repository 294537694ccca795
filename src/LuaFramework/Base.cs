using UnityEngine;

/// <summary>
/// Base of views and managers: reaches the sound and SDK managers through AppFacade. The managers are
/// looked up on each use, so a view always reaches the live ones (none before StartUp).
/// </summary>
public class Base : MonoBehaviour
{
    protected SoundManager SoundManager
    {
        get { return AppFacade.Instance.GetManager<SoundManager>("SoundManager"); }
    }

    protected SDKManager SDKMgr
    {
        get { return AppFacade.Instance.GetManager<SDKManager>("SDKManager"); }
    }
}
