/*
 * A pre-level gift popup: a Spine chest animates in, the player taps to open it, and a random
 * booster is chosen for the next level before that level starts. Spine's Complete event moves
 * things along across three tracks. Track 0 plays the intro once, then unlocks clicking and starts
 * the idle loop on track 1. A click plays the opening on track 2, and when that finishes the gift
 * is granted. The level to start arrives earlier through the "READY_START_GAME" message and is
 * kept for the close and play buttons, which shrink the frame and then start that level.
 */
using DG.Tweening;
using FruitGarden;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PribeZa.UI
{
    public class GiftPage : GamePage
    {
        private Button button_get;
        private Button button_close;
        private Button button_play;
        private Button button_gift;

        private Text level_text;

        private GameObject giftEffect;
        LevelInfo levelInfo;

        string[] m_MessageList = { "READY_START_GAME", "InterstitialGiftResp" };

        private SDKManager m_SDKMgr;

        private SkeletonGraphic giftSpine;

        private RectTransform frame;

        private Transform prop;

        private Vector2 originPoint;

        private Vector2 targetPoint;

        bool canClickGift;

        public GiftPage() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            frame = transform.Find("Frame") as RectTransform;
            button_get = transform.Find("Frame/Button-Get").GetComponent<Button>();
            button_close = transform.Find("Frame/Button-Close").GetComponent<Button>();
            button_play = transform.Find("Frame/Button-Play").GetComponent<Button>();
            button_gift = transform.Find("Frame/Gift_btn").GetComponent<Button>();
            level_text = transform.Find("Frame/tittle/LevelText").GetComponent<Text>();
            prop = transform.Find("Frame/Prop");
            giftSpine = transform.Find("Frame/Gift_btn/Gift").GetComponent<SkeletonGraphic>();
            giftEffect = transform.Find("Frame/effect_lihe").gameObject;
            button_get.onClick.AddListener(OnGetClick);
            button_close.onClick.AddListener(OnCloseClick);
            button_play.onClick.AddListener(OnPlayClick);
            button_gift.onClick.AddListener(OnGiftClick);
            giftEffect.SetActive(false);
            originPoint = frame.anchoredPosition;
            targetPoint = new Vector2(originPoint.x, 800);
            m_SDKMgr = AppFacade.Instance.GetManager<SDKManager>("SDKManager");
            Controller.Instance.RegisterViewCommand(this, m_MessageList);
        }

        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {
                case "READY_START_GAME":
                    // Stores the level data that OnCloseClick later passes to StartGame, so this
                    // message must arrive before the page is closed.
                    levelInfo = (LevelInfo)message.Body;
                    level_text.text = levelInfo.data.level.ToString();
                    break;
                case "InterstitialGiftResp":
                    SDKData sdkData = (SDKData)message.Body;
                    switch (sdkData.Resp)
                    {
                        case 0:

                            break;
                        case 1:

                            break;
                    }
                    break;
            }
        }

        public override void Active()
        {
            canClickGift = false;
            // Clears the guard set by OnCloseClick, so a reopened page can be closed again.
            IsPlaying = false;
            button_gift.interactable = true;
            button_get.gameObject.SetActive(true);
            button_play.gameObject.SetActive(false);
            giftSpine.gameObject.SetActive(true);
            prop.gameObject.SetActive(false);
            giftEffect.SetActive(false);
            base.Active();
            // The handler is added on every Active and removed in Hide. Without that removal, each
            // reopening would add another handler and every completion would fire it repeatedly.
            giftSpine.AnimationState.Complete += OnGiftAnimationCompleted;
            giftSpine.AnimationState.SetAnimation(0, "animation3_1", false);
        }

        private void OnGiftAnimationCompleted(Spine.TrackEntry entry)
        {
            if (entry.TrackIndex == 0)
            {
                // Clicks are ignored until the intro on track 0 has finished.
                canClickGift = true;
                // Track 1 loops the idle animation. Its repeated completions fall into the branch
                // below and change nothing.
                giftSpine.AnimationState.SetAnimation(1, "animation3_2", true);
            }
            else if (entry.TrackIndex == 1)
            {

            }
            else if (entry.TrackIndex == 2)
            {
                // The gift is granted only when an interstitial gift is available for "gift", or
                // when running in the editor. Otherwise nothing changes, and the chest can be
                // tapped again.
                if (ADState.hasInterstitialGift("gift") || Application.isEditor)
                {
                    m_SDKMgr.CallSDK(new MsgInfo(SDKMsgID.InterstitialGift, null));
                    GetGift();
                    // Disabled so the opened chest can't start track 2 a second time.
                    button_gift.interactable = false;
                }
            }
        }

        void OnGetClick()
        {
            if (!canClickGift)
                return;
            // Track 2 holds the opening animation. When it completes, OnGiftAnimationCompleted
            // decides whether the gift is granted.
            giftSpine.AnimationState.SetAnimation(2, "animation3_3", false);
            GlobalDelegate.OnButtonClick();
        }

        void OnGiftClick()
        {
            OnGetClick();
        }

        void GetGift()
        {
            button_play.gameObject.SetActive(true);
            button_get.gameObject.SetActive(false);
            giftSpine.gameObject.SetActive(false);
            prop.gameObject.SetActive(true);
            giftEffect.SetActive(true);
            int type = 0;
            int coinCount = 0;
            // Range with int bounds returns 0 to 99. That gives a 35% vertical stripe (0-34), 35%
            // horizontal stripe (35-69), 20% bomb (70-89) and 10% colorful (90-99); a roll of 72
            // yields a bomb.
            int i = UnityEngine.Random.Range(0, 100);

            if (i < 35)
            {
                type = (int)CellType.stripe_vertical;
            }
            else if (i < 70)
            {
                type = (int)CellType.stripe_horizontal;
            }
            else if (i < 90)
            {
                type = (int)CellType.bomb;
            }
            else
            {
                type = (int)CellType.colorful;
            }
            // Both stripe directions share the one "stripe" icon.
            if (type == (int)CellType.stripe_vertical || type == (int)CellType.stripe_horizontal)
            {
                prop.Find("stripe").gameObject.SetActive(true);
                prop.Find("bomb").gameObject.SetActive(false);
                prop.Find("colorful").gameObject.SetActive(false);
            }
            else if (type == (int)CellType.bomb)
            {
                prop.Find("stripe").gameObject.SetActive(false);
                prop.Find("bomb").gameObject.SetActive(true);
                prop.Find("colorful").gameObject.SetActive(false);
            }
            else if (type == (int)CellType.colorful)
            {
                prop.Find("stripe").gameObject.SetActive(false);
                prop.Find("bomb").gameObject.SetActive(false);
                prop.Find("colorful").gameObject.SetActive(true);
            }
            // The chosen type is stored on the level manager, with coinCount left at 0.
            LevelManager.Instance.GiftData = new BaseItemData(type, coinCount, 1);
        }

        public override void Hide()
        {
            base.Hide();
            giftSpine.AnimationState.Complete -= OnGiftAnimationCompleted;
            // Clearing the tracks means the next Active starts from a blank chest, and the looping
            // track 1 doesn't keep running while the page is hidden.
            giftSpine.AnimationState.ClearTracks();
        }

        void OnPlayClick()
        {
            OnCloseClick();
        }

        void OnCloseClick()
        {
            // A second tap while the frame shrinks would start the level twice.
            if (IsPlaying)
                return;
            IsPlaying = true;
            GlobalDelegate.OnButtonClick();
            frame.DOScale(0f, 0.2f).OnComplete(() =>
            {
                // Relies on levelInfo having been set by "READY_START_GAME".
                LevelManager.Instance.StartGame(levelInfo.data);
                Hide();
                // The scale is reset after hiding so the next show starts at full size.
                frame.localScale = Vector3.one;
            });
        }
    }
}
