/*
 * A coin shop popup that stands in for the level top and left bars while it is open. Active
 * records which of those bars were open and closes them. Hide reopens the same ones and, on the
 * level-select screen, sends a focus message back to that screen. Refresh shows or hides the
 * free-coins entry, and runs again on every "COINS_CHANGE" message.
 */
using FruitGarden;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PribeZa.UI
{
    public class IAPPage : GamePage
    {
        string[] m_MessageList = { "COINS_CHANGE" };

        private Image[] targets;
        private RectTransform frame;

        private Image frameImage;
        private SDKManager m_SDKMgr;

        bool isTopPageActive;
        bool isLeftPageActive;

        Vector3 originalFrame;

        Button btn_close;

        GameObject obj_freecoins;

        public IAPPage() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            Controller.Instance.RegisterViewCommand(this, m_MessageList);
            
            m_SDKMgr = AppFacade.Instance.GetManager<SDKManager>("SDKManager");
            frame  = transform.Find("Frame") as RectTransform;

            btn_close = transform.Find("Frame/Button-close").GetComponent<Button>();
            obj_freecoins = frame.Find("Scroll View/Viewport/Content/FreeCions").gameObject;

            btn_close.onClick.AddListener(OnCloseClick);
        }

        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {
                case "COINS_CHANGE":
                    Refresh();
                    break;
            }
        }

        public override void Active()
        {
            base.Active();
            // Read before the bars are closed. Hide uses these flags to reopen only the bars that
            // were open.
            isTopPageActive = TTUIPage.GetPage<LevelTopBarPage>().isActive();
            isLeftPageActive = TTUIPage.GetPage<LevelLeftBarPage>().isActive();
            if (isTopPageActive)
            {
                TTUIPage.ClosePage<LevelTopBarPage>();
            }
            if (isLeftPageActive)
            {
                TTUIPage.ClosePage<LevelLeftBarPage>();
            }
            AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager").TapperEnterPage("home");
        }

        public override void Refresh()
        {
            base.Refresh();
            // The free-coins entry shows only while ADState reports a free-coins offer.
            obj_freecoins.SetActive(ADState.hasOffer((int)PayType.FreeCoins, true));
        }

        void OnRateClick()
        {
            AppFacade.Instance.GetManager<SDKManager>("SDKManager").CallSDK(SDKMsgID.Rate);
            // Both rate and later mark the rate prompt as shown before hiding.
            InitScript.SetFirstShowRate();
            Hide();
        }

        void OnFreeCoinsClick()
        {
        }

        void OnLaterClick()
        {
            InitScript.SetFirstShowRate();
            Hide();
        }

        void OnCloseClick()
        {
            // Hide runs in the animation callback, so the bars come back only after the hide
            // animation ends.
            onHide(transform as RectTransform, ()=> {
                Hide();
            });
        }

        void CallAndroid(string type)
        {
            SDKData info = new SDKData();
            info.ID = SDKMsgID.InAndroid;
            string packageName = type;
            // Replaces the last segment of the app identifier with type: "com.example.game" with
            // "shop" becomes "com.example.shop". With no dot, type is used unchanged.
            int i = Application.identifier.LastIndexOf(".");
            if (i != -1)
            {
                string str = Application.identifier.Substring(0, i + 1);
                packageName = (str + type);
            }
            info.stringValue = packageName;
            MsgInfo paramsMsg = new MsgInfo(SDKMsgID.InAndroid, info);
            m_SDKMgr.CallSDK(paramsMsg);
        }

        public override void Hide()
        {
            base.Hide();
            // Tells the level-select page it has focus again, but only when that page's state is
            // the current one.
            if (LevelManager.Instance.GameState == GameState.GAME_LEVEL_PAGE)
            {
                AppFacade.Instance.SendMessageCommand("GAME_LEVEL_PAGE_ONFOCUS", null);
            }
            if (isTopPageActive)
            {
                TTUIPage.ShowPage<LevelTopBarPage>();
            }
            if (isLeftPageActive)
            {
                TTUIPage.ShowPage<LevelLeftBarPage>();
            }
        }
    }
}
