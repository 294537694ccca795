using PribeZa.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A page that only opens and closes; global, as the left bar names it without the namespace.
/// </summary>
public class TaskPage : PribeZa.UI.CloseOnlyPage
{
}

namespace PribeZa.UI
{
    /// <summary>
    /// A pop-up whose view only has its close button (Frame/Button-Close).
    /// </summary>
    public class CloseOnlyPage : TTUIPage
    {
        public CloseOnlyPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
        }
    }

    public class SettingsPage : CloseOnlyPage
    {
    }

    public class NewComerPackagePage : CloseOnlyPage
    {
    }

    public class RatePage : CloseOnlyPage
    {
    }

    public class RemoveADPage : CloseOnlyPage
    {
    }

    public class SmallLevelPage : CloseOnlyPage
    {
    }
}
