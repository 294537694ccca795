// Pages that only open and close: each view has a close button (Frame/Button-Close). TaskPage is
// global, as the left bar names it without the namespace.
using PribeZa.UI;
using UnityEngine;
using UnityEngine.UI;

public class TaskPage : PribeZa.UI.CloseOnlyPage
{
}

namespace PribeZa.UI
{
    /// <summary>
    /// A pop-up whose view only has its close button.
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

    public class StarsRewardsPage : CloseOnlyPage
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
