using UnityEngine;
using UnityEngine.UI;

namespace PribeZa.UI
{
    /// <summary>
    /// The daily login reward: the seven-day calendar (LoginRewardManager in the view) with today's
    /// cell marked; Get grants today's rewards, Double (when a video is ready) grants them twice.
    /// </summary>
    public class LoginRewardPage : TTUIPage
    {
        LoginRewardManager manager;
        Button btn_double;

        public LoginRewardPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            manager = transform.Find("Frame/Calendar").GetComponent<LoginRewardManager>();
            transform.Find("Frame/Button-Get").GetComponent<Button>().onClick.AddListener(OnGetClick);
            btn_double = transform.Find("Frame/Button-Double").GetComponent<Button>();
            btn_double.onClick.AddListener(OnDoubleClick);
        }

        public override void Active()
        {
            base.Active();
            manager.SetIndex(InitScript.GetLoginDay());
            btn_double.gameObject.SetActive(ADState.hasVideo("loginreward"));
        }

        void OnGetClick()
        {
            GlobalDelegate.OnButtonClick();
            Hide();
            manager.IssueRewards(InitScript.GetLoginDay(), false, true);
        }

        /// <summary>
        /// Asks the SDK for the rewarded video and grants the doubled rewards right after, as the
        /// win page's video does.
        /// </summary>
        void OnDoubleClick()
        {
            GlobalDelegate.OnButtonClick();
            SDKData data = new SDKData();
            data.ID = 3;
            data.stringValue = "loginreward";
            AppFacade.Instance.GetManager<SDKManager>("SDKManager").CallSDK(new MsgInfo(data.ID, data));
            Hide();
            manager.IssueRewards(InitScript.GetLoginDay(), true, true);
        }
    }
}
