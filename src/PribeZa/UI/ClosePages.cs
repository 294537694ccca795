// Pages that only open and close: each view has a close button (Frame/Button-Close). TaskPage is
// global, as the left bar names it without the namespace.
using PribeZa.UI;
using UnityEngine;
using UnityEngine.UI;

public class TaskPage : TTUIPage
{
    public TaskPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
    }
}

namespace PribeZa.UI
{
    public class SettingsPage : TTUIPage
    {
        public SettingsPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
        }
    }

    public class NewComerPackagePage : TTUIPage
    {
        public NewComerPackagePage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
        }
    }

    public class StarsRewardsPage : TTUIPage
    {
        public StarsRewardsPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
        }
    }

    public class RatePage : TTUIPage
    {
        public RatePage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
        }
    }

    public class RemoveADPage : TTUIPage
    {
        public RemoveADPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
        }
    }

    public class SmallLevelPage : TTUIPage
    {
        public SmallLevelPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
        }
    }
}
