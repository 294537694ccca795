/*
 * Runs the level-complete screen and a generic reward popup. GameWinPage picks one of two frame
 * layouts in Active and points its current_* fields at that frame's buttons, texts and gift
 * animation. It then counts the score up, plays the star animations one after another, and pops
 * the buttons in with a scale tween. The per-level coin reward is paid once: doubled through the
 * video message, or at the base amount in Hide. GetPropPage shows a prop, coins or reward-grid
 * root, chosen by the message its static helpers send right after ShowPage, and closes when its
 * trigger object is clicked.
 */
using DG.Tweening;
using LuaFramework;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using FruitGarden;

namespace PribeZa.UI
{
    /// <summary>
    /// Level-win page. The handling flag lets only one navigation button start a hide transition.
    /// The level field keys the once-per-level reward flag.
    /// </summary>
    public class GameWinPage : GamePage
    {
        private Slider slider;

        /// <summary>
        /// Buttons come in two sets: the plain ones belong to Frame and the _adv ones to Frame-adv.
        /// Awake wires both sets to the same handlers.
        /// </summary>
        private Button button_next;
        private Button button_retry;
        private Button button_close;
        private Button button_videox2;
        private Button button_next_adv;
        private Button button_retry_adv;
        private Button button_close_adv;
        private Button button_videox2_adv;

        /// <summary>
        /// Each current_* field holds the set that Active chose, and every handler works through
        /// these fields. They are unset until the first Active.
        /// </summary>
        private Button current_next;
        private Button current_retry;
        private Button current_close;
        private Button current_videox2;
        private Text scoreText;
        private Text levelText;
        private Vector2 originPoint;
        private Vector2 targetPoint;
        /// <summary>
        /// Each frame has its own position pair: *1 for Frame and *2 for Frame-adv. Awake captures
        /// both pairs, and Active copies one of them into originPoint/targetPoint.
        /// </summary>
        private Vector2 originPoint1;
        private Vector2 targetPoint1;
        private Vector2 originPoint2;
        private Vector2 targetPoint2;

        private GameObject coinsReward;
        private GameObject coinsReward_adv;
        private GameObject current_coinsReward;

        private GameObject diban;
        private GameObject diban_adv;
        private GameObject current_diban;
        private GameObject coinIcon;
        private GameObject coinIcon_adv;
        private GameObject currentCoinIcon;

        private RectTransform currentFrame;

        private RectTransform frame;
        private RectTransform frame_adv;
        private SoundManager soundMgr;
        private RectTransform maskPanel;
        private RectTransform arrow;
        private Transform currentNextParent;

        /// <summary>
        /// Base coin reward for a won level. Watching the video pays rewardCount * 2 = 10 instead,
        /// and Hide pays the plain 5 only when the level is still unclaimed.
        /// </summary>
        public const int rewardCount = 5;

        /// <summary>
        /// Awake registers this page for these message names, and OnMessage handles this single
        /// one.
        /// </summary>
        private string[] m_MessageList =
        {
             "ON_WATCH_GAMEWIN_VIDEO",
        };
        
        public GameWinPage() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
        {

        }

        /// <summary>
        /// Set in Active from the level just played. OnMessage and Hide use it as the key for the
        /// reward-claimed flag.
        /// </summary>
        int level;
        Animation[] star_anims = null;
        GameObject[] starShowObjs;
        GameObject[] startObjs;

        /// <summary>
        /// Levels on which the rating page may appear before moving on. On these levels Active also
        /// keeps the plain frame instead of the native-ad frame.
        /// </summary>
        List<int> showRateLevels = new List<int>() { 7, 36, 66, 100, 140 };
        SkeletonGraphic giftAnimation;
        SkeletonGraphic giftAnimation_adv;
        SkeletonGraphic current_giftAnimation;
        NativePosition nativePosition;
        /// <summary>
        /// Awake finds both frames' children by fixed paths. If a path is missing, Find returns
        /// null and the chained GetComponent or gameObject access throws. currentFrame starts as
        /// frame_adv so that Refresh has a frame to search before the first Active.
        /// </summary>
        public override void Awake(GameObject go)
        {
            Controller.Instance.RegisterViewCommand(this, m_MessageList);
            soundMgr = AppFacade.Instance.GetManager<SoundManager>("SoundManager");
            frame = transform.Find("Frame") as RectTransform;
            frame_adv = transform.Find("Frame-adv") as RectTransform;
            currentFrame = frame_adv;
            maskPanel = transform.Find("MaskPanel") as RectTransform;
            arrow = transform.Find("arrow") as RectTransform;
            originPoint1 = frame.anchoredPosition;
            // The target keeps the frame's x and fixes y at 800. Frame-adv uses 600 below.
            targetPoint1 = new Vector2(originPoint1.x,800);
            
            originPoint2 = frame_adv.anchoredPosition;
            targetPoint2 = new Vector2(originPoint2.x, 600);
            button_next = transform.Find("Frame/buttons/Button-next").GetComponent<Button>();
            button_retry = transform.Find("Frame/Button-retry").GetComponent<Button>();
            button_close = transform.Find("Frame/Button-close").GetComponent<Button>();
            button_videox2 = transform.Find("Frame/buttons/Button-x2").GetComponent<Button>();
            button_next_adv = transform.Find("Frame-adv/buttons/Button-next").GetComponent<Button>();
            button_retry_adv = transform.Find("Frame-adv/Button-retry").GetComponent<Button>();
            button_close_adv = transform.Find("Frame-adv/Button-close").GetComponent<Button>();
            button_videox2_adv = transform.Find("Frame-adv/buttons/Button-x2").GetComponent<Button>();
            coinIcon = transform.Find("Frame/coinReward/coins").gameObject;
            coinIcon_adv = transform.Find("Frame-adv/coinReward/coins").gameObject;
            diban = transform.Find("Frame/diban").gameObject;
            diban_adv = transform.Find("Frame-adv/diban").gameObject;
            coinsReward = transform.Find("Frame/coinReward").gameObject;
            coinsReward_adv = transform.Find("Frame-adv/coinReward").gameObject;
            button_next.onClick.AddListener(OnNextClick);
            button_retry.onClick.AddListener(OnRetryClick);
            button_close.onClick.AddListener(OnCloseClick);
            button_videox2.onClick.AddListener(OnVideox2Click);
            button_next_adv.onClick.AddListener(OnNextClick);
            button_retry_adv.onClick.AddListener(OnRetryClick);
            button_close_adv.onClick.AddListener(OnCloseClick);
            button_videox2_adv.onClick.AddListener(OnVideox2Click);
            giftAnimation = frame.Find("coinReward/gift").GetComponent<SkeletonGraphic>();
            giftAnimation_adv = frame_adv.Find("coinReward/gift").GetComponent<SkeletonGraphic>();
            star_anims = new Animation[3];
            startObjs = new GameObject[3];
            starShowObjs = new GameObject[3];

            nativePosition = gameObject.GetComponent<NativePosition>();
        }

        bool handling;
        bool hasWatchVideo;
        /// <summary>
        /// ON_WATCH_GAMEWIN_VIDEO comes from OnVideox2Click. The handler rewrites the coin label to
        /// x10, hides the x2 button and adds 10 coins. It then marks the level claimed, so Hide
        /// does not add the base 5 on top, and broadcasts COINS_CHANGE.
        /// </summary>
        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {
                case "ON_WATCH_GAMEWIN_VIDEO":
                    hasWatchVideo = true;
                    currentCoinIcon.transform.Find("Text").GetComponent<Text>().text = string.Format("x{0}", (rewardCount * 2).ToString());
                    current_videox2.gameObject.SetActive(false);
                    InitScript.AddCoinsCount(rewardCount * 2);
                    InitScript.SetHasGetGameWinReward(level);
                    AppFacade.Instance.SendMessageCommand("COINS_CHANGE", null);
                    break;
            }
        }

        /// <summary>
        /// Refresh resets per-show state. It clears handling so the buttons work again and turns
        /// off the three star "show" children of whichever frame is current. It also hides the
        /// guide mask and arrow and returns the arrow to the page root.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            handling = false;

            GameObject star1Show = currentFrame.Find("Stars/Star1/show").gameObject;
            GameObject star2Show = currentFrame.Find("Stars/Star2/show").gameObject;
            GameObject star3Show = currentFrame.Find("Stars/Star3/show").gameObject;
            
            star1Show.SetActive(false);
            star2Show.SetActive(false);
            star3Show.SetActive(false);
            
            maskPanel.gameObject.SetActive(false);
            arrow.gameObject.SetActive(false);
            arrow.SetParent(this.transform);
        }

        public bool CanShowVideox2()
        {
            // Needs a video ad for the "success" placement and a level above 2. Levels 1 and 2,
            // which are the CheckDoGuide levels, therefore never offer the x2 reward.
            return ADState.hasVideo("success") &&  LevelManager.Instance.data.level > 2;
        }

        /// <summary>
        /// Active runs on each show. The native-ad frame is used when a native ad for "success" is
        /// available, the level is not a rating level, and the remove-ad page is not due. Otherwise
        /// the plain frame is used.
        /// </summary>
        public override void Active()
        {
            base.Active();
            level = LevelManager.Instance.data.level;

            if(ADState.hasNative("success") && !showRateLevels.Contains(level) && !CheckShowRemoveADPage())
            {
                // 显示原生广告
                Vector2 pos = nativePosition.NativePos;
                // Packs the NativePosition component's position and size and passes it to the SDK
                // manager.
                NativeInfo info = new NativeInfo(pos.x, pos.y, nativePosition.NativeWidth, nativePosition.NativeHeight);
                AppFacade.Instance.GetManager<SDKManager>("SDKManager").CallSDK(new MsgInfo(17, info));
                frame.gameObject.SetActive(false);
                frame_adv.gameObject.SetActive(true);
                currentFrame = frame_adv;
                current_close = button_close_adv;
                current_next = button_next_adv;
                current_retry = button_retry_adv;
                current_videox2 = button_videox2_adv;

                currentCoinIcon = coinIcon_adv;
                current_diban = diban_adv;
                current_coinsReward = coinsReward_adv;
                originPoint = originPoint2;
                targetPoint = targetPoint2;
                current_giftAnimation = giftAnimation_adv;
                // Records the next button's parent before CheckDoGuide can move it, so ResetGuide
                // can put it back.
                currentNextParent = current_next.transform.parent;
            }
            else
            {
                frame.gameObject.SetActive(true);
                frame_adv.gameObject.SetActive(false);
                currentFrame = frame;
                current_close = button_close;
                current_next = button_next;
                current_retry = button_retry;
                current_videox2 = button_videox2;

                currentCoinIcon = coinIcon;
                current_diban = diban;
                current_coinsReward = coinsReward;
                originPoint = originPoint1;
                targetPoint = targetPoint1;
                currentNextParent = current_next.transform.parent;
                current_giftAnimation = giftAnimation;
            }

            // All four buttons start hidden, and OnShowFinished reveals them in sequence.
            current_retry.gameObject.SetActive(false);
            current_next.gameObject.SetActive(false);
            current_close.gameObject.SetActive(false);
            current_videox2.gameObject.SetActive(false);

            currentCoinIcon.SetActive(false);

            // Removing before adding keeps a single Complete subscription when Active runs again
            // on the same frame.
            current_giftAnimation.AnimationState.Complete -= OnGiftAnimationComplete;
            current_giftAnimation.AnimationState.Complete += OnGiftAnimationComplete;
            // The gift shows only when the x2 reward is still possible for this level, and it
            // starts on track 0. Otherwise the diban panel shows instead.
            if (CanShowVideox2() && !InitScript.GetHasGetGameWinReward(level))
            {
                current_diban.SetActive(false);
                current_coinsReward.SetActive(true);
                current_giftAnimation.AnimationState.SetAnimation(0, "animation3_1", false);
            }
            else
            {
                current_diban.SetActive(true);
                current_coinsReward.SetActive(false);
            }

            // The texts are looked up again on every show because the current frame can change
            // between shows.
            levelText = currentFrame.Find("diban/Level/LevelText").GetComponent<Text>();
            scoreText = currentFrame.Find("diban/Score/ScoreText").GetComponent<Text>();
            levelText.text = LevelManager.Instance.data.level.ToString();

            int curScore = 0;
            int levelScore = LevelManager.Instance.gameData.totalScore;
            // Tweens a local counter from 0 to the level's total score over 1.5 seconds. OnUpdate
            // writes each intermediate value to scoreText.
            DOTween.To(() => curScore, value => curScore = value, levelScore, 1.5f).OnUpdate(() =>
            {
                scoreText.text = curScore.ToString();
            });

            soundMgr.PlayBacksound("Sounds/music_succ", true, false);
            // Delays the star and button reveal by 0.2 seconds after activation.
            Sequence sequence = DOTween.Sequence();
            sequence.InsertCallback(0.2f, () =>
            {
                OnShowFinished();
            });
            hasWatchVideo = false;
        }
        /// <summary>
        /// OnShowFinished builds one tween sequence. For example, with two stars it runs: interval,
        /// star 1; interval, star 2; pop next; then 0.1 + interval and pop x2 if the reward is
        /// open; then 0.1, pop retry and close, and run the guide. With a star count of 0 no
        /// sequence is built and the buttons stay as Active left them.
        /// </summary>
        void OnShowFinished()
        {
            GameObject star1Show = currentFrame.Find("Stars/Star1/show").gameObject;
            GameObject star2Show = currentFrame.Find("Stars/Star2/show").gameObject;
            GameObject star3Show = currentFrame.Find("Stars/Star3/show").gameObject;
            Animation star1_anim = star1Show.transform.parent.GetComponent<Animation>();
            Animation star2_anim = star2Show.transform.parent.GetComponent<Animation>();
            Animation star3_anim = star3Show.transform.parent.GetComponent<Animation>();
            
            star1Show.SetActive(false);
            star2Show.SetActive(false);
            star3Show.SetActive(false);
            
            int star_count = LevelManager.Instance.GetCurrentStarCount();
            // Each star step and the x2 step wait this base-class interval.
            float delayTime = TWEEN_SPEED;
            if (star_count > 0)
            {
                Sequence seq = DOTween.Sequence();
                // The button Animators are disabled during the reveal and re-enabled in the last
                // callback. The null checks allow buttons that have no Animator.
                Animator animator_retry = current_retry.GetComponent<Animator>();
                Animator animator_next = current_next.GetComponent<Animator>();
                Animator animator_close = current_close.GetComponent<Animator>();
                if (animator_retry != null)
                {
                    animator_retry.enabled = false;
                }
                if(animator_next != null)
                {
                    animator_next.enabled = false;
                }
                if (animator_close != null)
                {
                    animator_close.enabled = false;
                }
                if (star_count >= 1)
                {
                    seq.AppendInterval(delayTime); //第一颗动画时间
                    seq.AppendCallback(()=>
                    {
                        star1_anim.Play();
                        soundMgr.Play("Sounds/sound_star1", Vector3.zero, 1f, true);
                    });
                }
                if (star_count >= 2)
                {
                    seq.AppendInterval(delayTime); //第二颗动画时间
                    seq.AppendCallback(() =>
                    {
                        star2_anim.Play();
                        soundMgr.Play("Sounds/sound_star2", Vector3.zero, 1f, true);
                    });
                }
                if (star_count >= 3)
                {
                    seq.AppendInterval(delayTime); //第三颗动画时间
                    seq.AppendCallback(() =>
                    {
                        star3_anim.Play();
                        soundMgr.Play("Sounds/sound_star3", Vector3.zero, 1f, true);
                    });
                }
                seq.AppendCallback(()=> 
                {
                    ButtonDoScaleShow(current_next);
                });

                // Uses the same condition as Active, so the x2 button appears only when the gift
                // was shown.
                if (CanShowVideox2() && !InitScript.GetHasGetGameWinReward(level))
                {
                    seq.AppendInterval(0.1f);
                    seq.AppendInterval(delayTime); //X2按钮动画时间
                    seq.AppendCallback(() =>
                    {
                        ButtonDoScaleShow(current_videox2);
                    });
                }
                seq.AppendInterval(0.1f); //重试、返回按钮动画时间
                seq.AppendCallback(()=> 
                {
                    if (animator_retry != null)
                    {
                        animator_retry.enabled = true;
                    }
                    if (animator_next != null)
                    {
                        animator_next.enabled = true;
                    }
                    if (animator_close != null)
                    {
                        animator_close.enabled = true;
                    }
                    ButtonDoScaleShow(current_retry);
                    ButtonDoScaleShow(current_close);
                    // The guide and the remove-ad check run only after every button is visible.
                    CheckDoGuide();
                    if(CheckShowRemoveADPage())
                    {
                        TTUIPage.ShowPage<RemoveADPage>();
                    }
                });
                seq.Play();
            }
        }

        /// <summary>
        /// Shows the button and scales it from zero to full size in 0.3 seconds. OutBack makes it
        /// overshoot slightly before it settles.
        /// </summary>
        void ButtonDoScaleShow(Button btn)
        {
            btn.gameObject.SetActive(true);
            btn.transform.localScale = Vector3.zero;
            btn.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// The guide runs on levels 1 and 2 only. Each SetAsLastSibling moves its object to the end
        /// of the page root's children, so the final draw order is mask, then next button, then
        /// arrow. The next button therefore sits above the dark mask.
        /// </summary>
        void CheckDoGuide()
        {
            int curLevel = LevelManager.Instance.data.level;
            if(curLevel == 1 || curLevel == 2)
            {
                maskPanel.gameObject.SetActive(true);
                arrow.gameObject.SetActive(true);
                maskPanel.transform.SetAsLastSibling();
                arrow.transform.SetAsLastSibling();
                current_next.transform.SetParent(transform);
                current_next.transform.SetAsLastSibling();
                // The arrow is placed at (130, -40) in the next button's local space. It is then
                // reparented back to the page root, which keeps its world position and makes it
                // the last child again.
                arrow.SetParent(current_next.transform);
                arrow.anchoredPosition = new Vector2(130, -40);
                arrow.transform.localScale = Vector3.one;
                arrow.SetParent(transform);
            }
        }

        /// <summary>
        /// ResetGuide hides the guide and puts the next button back under the parent recorded in
        /// Active. Only OnNextClick calls it.
        /// </summary>
        void ResetGuide()
        {
            maskPanel.gameObject.SetActive(false);
            arrow.gameObject.SetActive(false);
            current_next.transform.SetParent(currentNextParent);
        }

        /// <summary>
        /// OnNextClick shows the rating page on a listed level when InitScript allows it. In that
        /// case it releases handling so next can be pressed again afterwards. Otherwise it hides
        /// the page and opens level select.
        /// </summary>
        void OnNextClick()
        {
            if (handling)
                return;
            handling = true;
            GlobalDelegate.OnButtonClick();
            ResetGuide();
            // This local shadows the level field and reads the current level again.
            int level = LevelManager.Instance.data.level;
            bool showRate = showRateLevels.Contains(level) && InitScript.CheckShowRate(level) && InitScript.CheckFirstShowRate();
            if ( showRate )// 评分界面在下一关之前
            {
                InitScript.SetShowRate(level);
                TTUIPage.ShowPage<RatePage>();
                handling = false;
            }
            else
            {
                current_coinsReward.SetActive(false);
                onHide((RectTransform)this.transform, () =>
                {
                    int max_level = InitScript.GetMaxLevel();
                    LevelManager.Instance.EndGame();
                    // The next level is clamped to the maximum. For example, level 10 with a max
                    // of 10 stays at 10, while level 9 becomes 10.
                    var nextLvl = LevelManager.Instance.data.level + 1;
                    if (nextLvl > max_level) nextLvl = max_level;
                    DataNode.CurrentSelectLevel = nextLvl;
                    TTUIPage.ShowPage<LevelSelectPage>();
                    Hide();
                });
            }
        }

        /// <summary>
        /// Clears the gift root, then after onHide restarts the level through LevelManager and
        /// hides the page.
        /// </summary>
        void OnRetryClick()
        {
            if (handling)
                return;
            handling = true;
            GlobalDelegate.OnButtonClick();
            current_coinsReward.SetActive(false);
            onHide((RectTransform)this.transform, () =>
            {
                LevelManager.Instance.Retry();
                Hide();
            });
        }
        void OnCloseClick() 
        {
            if (handling)
                return;
            // Stops a double tap from leaving the board twice.
            handling = true;
            GlobalDelegate.OnButtonClick();
            current_coinsReward.SetActive(false);
            // Hide runs before EndGame here, so the base reward is granted first.
            onHide((RectTransform)this.transform, () =>
            {
                Hide();
                LevelManager.Instance.EndGame();
            });
        }

        /// <summary>
        /// Pays the base 5 coins if this level's reward is still unclaimed, so leaving without the
        /// video still pays. It then makes an SDK call and clears the gift's Spine tracks so the
        /// next show starts from an empty state.
        /// </summary>
        public override void Hide()
        {
            if(!InitScript.GetHasGetGameWinReward(level))
            {
                InitScript.AddCoinsCount(rewardCount);
                InitScript.SetHasGetGameWinReward(level);
                AppFacade.Instance.SendMessageCommand("COINS_CHANGE", null);
            }
            AppFacade.Instance.GetManager<SDKManager>("SDKManager").CallSDK(new MsgInfo(5, null));
            current_giftAnimation.AnimationState.ClearTracks();
            base.Hide();
        }

        /// <summary>
        /// If a video for "success" is available, it makes an SDK call and then sends the message
        /// that OnMessage turns into the doubled reward. Otherwise it behaves exactly like the
        /// close button.
        /// </summary>
        void OnVideox2Click() 
        {
            //播放视频
            if (ADState.hasVideo("success"))
            {
                SDKData data = new SDKData();
                data.ID = 3;
                data.stringValue = "success";
                AppFacade.Instance.GetManager<SDKManager>("SDKManager").CallSDK(new MsgInfo(data.ID, data));

                AppFacade.Instance.SendMessageCommand("ON_WATCH_GAMEWIN_VIDEO", null);
                
            }
            else
            {
                OnCloseClick();
            }
        }

        bool CheckShowRemoveADPage()
        {
            return false;
        }

        /// <summary>
        /// Chains the gift animation. When track 0 completes, the same clip plays on track 1. When
        /// track 1 completes, animation3_2 loops on track 2 and the coin icon appears.
        /// </summary>
        void OnGiftAnimationComplete(Spine.TrackEntry entry)
        {
            if(entry.TrackIndex == 0)
            {
                current_giftAnimation.AnimationState.SetAnimation(1, "animation3_1", false);
            }
            else if (entry.TrackIndex == 1)
            {
                //为了确保动画最后一帧显示在视图上（动画idle状态的第一帧是空白的）
                current_giftAnimation.AnimationState.SetAnimation(2, "animation3_2", true);
                currentCoinIcon.SetActive(true);
                // The label shows the base amount, x5. The video message later replaces it with
                // x10.
                currentCoinIcon.transform.Find("Text").GetComponent<Text>().text = string.Format("x{0}", rewardCount.ToString());
            }
        }
    }

    /// <summary>
    /// Popup page that hides other pages. The message that arrives after it is shown picks which of
    /// its three roots is visible.
    /// </summary>
    public class GetPropPage : TTUIPage
    {
        GameObject propRoot;
        GameObject coinsRoot;
        GameObject rewardRoot;
        GameObject hammer;
        GameObject cross;
        GameObject colorful;

        GameObject itemsRoot;
        GameObject rewardItemPrefab;
        Text coins_text;
        GameObject triggerObj;
        /// <summary>
        /// Awake registers the page for these messages. The static helpers send two of them, and
        /// PROP_BUY comes from elsewhere.
        /// </summary>
        string[] m_MessageList =
        {
             "PROP_BUY",
             "ON_TASK_REWARD",
             "GET_REWARD_ITEM"
        };

        public GetPropPage() : base(UIType.PopUp, UIMode.HideOther, UICollider.None)
        {

        }

        /// <summary>
        /// ShowGetCoinsPage sends the message after ShowPage so the shown page switches to the
        /// coins root with this number. It only displays the amount and does not add any coins.
        /// </summary>
        public static void ShowGetCoinsPage(int coins)
        {
            SDKData data = new SDKData();
            data.intValue = coins;
            ShowPage<GetPropPage>();
            AppFacade.Instance.SendMessageCommand("ON_TASK_REWARD", data);
            AppFacade.Instance.SendMessageCommand("COINS_CHANGE", null);
        }

        /// <summary>
        /// ShowPageWithData passes the list as the body of GET_REWARD_ITEM, which builds the reward
        /// grid.
        /// </summary>
        public static void ShowPageWithData(List<RewardItem> itemlist)
        {
            ShowPage<GetPropPage>();
            AppFacade.Instance.SendMessageCommand("GET_REWARD_ITEM", itemlist);
            AppFacade.Instance.SendMessageCommand("COINS_CHANGE", null);
        }
        /// <summary>
        /// Awake starts with the prop and coins roots hidden and loads the reward item prefab once.
        /// It adds a click trigger that closes the page.
        /// </summary>
        public override void Awake(GameObject go)
        {
            Controller.Instance.RegisterViewCommand(this, m_MessageList);
            propRoot = transform.Find("PropRoot").gameObject;
            coinsRoot = transform.Find("CoinsRoot").gameObject;
            rewardRoot = transform.Find("RewardRoot").gameObject;
            propRoot.SetActive(false);
            coinsRoot.SetActive(false);

            hammer = transform.Find("PropRoot/hammer").gameObject;
            cross = transform.Find("PropRoot/cross").gameObject;
            colorful = transform.Find("PropRoot/colorful").gameObject;
            coins_text = coinsRoot.transform.Find("coins/Text").GetComponent<Text>();
            rewardItemPrefab = Resources.Load<GameObject>("Prefabs/RewardItem");

            triggerObj = transform.Find("trigger").gameObject;
            EventTrigger trigger = triggerObj.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback.AddListener(OnPointerClick);
            trigger.triggers.Add(entry);
        }

        /// <summary>
        /// For PROP_BUY, the body must be a PropType. A type other than the three listed leaves the
        /// icons in their previous states.
        /// </summary>
        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {
                case "PROP_BUY":
                    FruitGarden.PropType type = (FruitGarden.PropType)message.Body;
                    propRoot.SetActive(true);
                    coinsRoot.SetActive(false);
                    rewardRoot.SetActive(false);
                    if (type == FruitGarden.PropType.HAMMER)
                    {
                        hammer.SetActive(true);
                        cross.SetActive(false);
                        colorful.SetActive(false);
                    }
                    else if (type == FruitGarden.PropType.CROSS)
                    {
                        hammer.SetActive(false);
                        cross.SetActive(true);
                        colorful.SetActive(false);
                    }
                    else if (type == FruitGarden.PropType.COLORFUL)
                    {
                        hammer.SetActive(false);
                        cross.SetActive(false);
                        colorful.SetActive(true);
                    }
                    break;
                case "ON_TASK_REWARD":
                    SDKData sdkdata = (SDKData)message.Body;
                    rewardRoot.SetActive(false);
                    propRoot.SetActive(false);
                    coinsRoot.SetActive(true);
                    coins_text.text = sdkdata.intValue.ToString();
                    break;
                // For GET_REWARD_ITEM, a null list returns before any root changes. Otherwise the
                // old grid is destroyed and a new one is built under rewardRoot.
                case "GET_REWARD_ITEM":
                    var items = (List<RewardItem>)message.Body;
                    if (items == null) return;
                    rewardRoot.SetActive(true);
                    propRoot.SetActive(false);
                    coinsRoot.SetActive(false);
                    if (itemsRoot != null) Object.Destroy(itemsRoot);
                    itemsRoot = new GameObject("items");
                    itemsRoot.AddComponent<RectTransform>();
                    itemsRoot.transform.SetParent(rewardRoot.transform);
                    itemsRoot.transform.localScale = Vector3.one;
                    (itemsRoot.transform as RectTransform).anchoredPosition = Vector2.zero;
                    var grid = itemsRoot.AddComponent<GridLayoutGroup>();
                    // The grid has three columns of 130x150 cells filled row by row. For example,
                    // four items give one row of 3 and one row of 1.
                    grid.cellSize = new Vector2(130, 150);
                    grid.startCorner = GridLayoutGroup.Corner.UpperLeft;
                    grid.startAxis = GridLayoutGroup.Axis.Horizontal;
                    grid.childAlignment = TextAnchor.MiddleCenter;
                    grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                    grid.constraintCount = 3;
                    for (int i = 0; i < items.Count; ++i)
                    {
                        // RemoveAD entries get no cell.
                        if (items[i].type == RewardType.RemoveAD)
                            continue;
                        var rewardItemGO = Object.Instantiate(rewardItemPrefab, itemsRoot.transform);
                        rewardItemGO.transform.localScale = Vector3.one;
                        var imgPath = Settings.GetImagePathByType(items[i].type);
                        var imgWidget = rewardItemGO.transform.Find("Icon").GetComponent<Image>();
                        var sprite = Resources.Load<Sprite>(imgPath);
                        imgWidget.overrideSprite = sprite;
                        if (items[i].type == RewardType.Coin)
                        {
                            imgWidget.SetNativeSize();
                        }
                        else
                        {
                            // Non-coin icons are sized to 70 high while keeping the sprite's
                            // aspect ratio. For example, a 140x70 sprite gives a ratio of 2 and a
                            // size of 140x70.
                            float ratio = sprite.bounds.size.x / sprite.bounds.size.y;
                            imgWidget.rectTransform.sizeDelta = new Vector2(ratio * 70, 70);
                        }
                        if (items[i].type == RewardType.UnLimitPower)
                        {
                            // The count is treated as minutes and divided with integer division.
                            // For example, 90 shows "1h" and 30 shows "0h".
                            var hourCount = items[i].count / 60;
                            rewardItemGO.transform.Find("num/Text").GetComponent<Text>().text = hourCount.ToString() + "h";
                        }
                        else
                        {
                            rewardItemGO.transform.Find("num/Text").GetComponent<Text>().text = "x" + items[i].count.ToString();
                        }
                    }
                    break;
            }
        }

        public override void Active()
        {
            base.Active();
            // Any grid left from an earlier show is removed on activation. The grid is built again
            // only if GET_REWARD_ITEM arrives afterwards.
            if (itemsRoot != null) Object.Destroy(itemsRoot);
        }

        public override void Hide()
        {
            base.Hide();
            if (itemsRoot != null) Object.Destroy(itemsRoot);
        }

        /// <summary>
        /// Any click on the trigger object closes the popup, and Hide also destroys the grid.
        /// </summary>
        public void OnPointerClick(BaseEventData data)
        {
            Hide();
        }
    }
}
