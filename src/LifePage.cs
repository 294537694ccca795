/*
 * Runs the page that shows the player's lives, the time until the next life, and the buy, video
 * and OK actions. Active subscribes to the power events, remembers whether the top and left bars
 * were open and closes them, then lays out one of four modes. Hide reopens the bars that were open
 * and removes the subscriptions. GetPowerShowType picks a mode number from PowerManager, and
 * SetPowerShowType(int) sets texts and button visibility for that mode. The event handlers either
 * reapply a mode or update only the timer text.
 */
using System;
using DG.Tweening;
using FruitGarden;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PribeZa.UI;

public class LifePage : GamePage
{
    /// <summary>
    /// Captured in Active so that Hide reopens only the bars that were open before this page.
    /// </summary>
    private bool isTopPageActive;
    private bool isLeftPageActive;
    
    private Button btn_close;
    private Button btn_ok;
    private Button btn_buy;
    private Button btn_video;
    
    private Text text_lifeCount;
    private Text text_powerTimer;
    private Text text_description;

    public LifePage() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
    {
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        btn_ok = transform.Find("Frame/Button-Ok").GetComponent<Button>();
        btn_ok.onClick.AddListener(OnOkClick);
        btn_close = transform.Find("Frame/Button-Close").GetComponent<Button>();
        btn_close.onClick.AddListener(OnCloseClick);
        btn_buy = transform.Find("Frame/Button-Buy").GetComponent<Button>();
        btn_buy.onClick.AddListener(OnBuyClick);
        btn_video = transform.Find("Frame/Button-Video").GetComponent<Button>();
        btn_video.onClick.AddListener(OnVideoClick);
        
        text_lifeCount = transform.Find("Frame/Icon/Text").GetComponent<Text>();
        text_powerTimer = transform.Find("Frame/Timer").GetComponent<Text>();
        text_description = transform.Find("Frame/Content/Text").GetComponent<Text>();

        InitUIAnimation();
    }

    public override void Active()
    {
        base.Active();
        EventManager.main.Subscribe(OnPowerCountChanged.EventId, OnPowerCountChangedEvent);
        EventManager.main.Subscribe(OnPowerTimerChanged.EventId, OnPowerTimerChangedEvent);
        EventManager.main.Subscribe(OnPowerStateChanged.EventId, OnPowerStateChangedEvent);
        EventManager.main.Subscribe(OnUnLimitTimerChanged.EventId, OnUnLimitTimerChangedEvent);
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
        // The layout is chosen before onShow, so the page starts its show animation with the
        // current mode's texts and buttons.
        SetPowerShowType();
        onShow(null);
    }

    /// <summary>
    /// The order of checks decides ties. UnLimit returns 1 whatever the count is, full returns 2,
    /// zero or fewer lives return 3, and anything else returns 4; for example, UnLimit with 0 lives
    /// still returns 1.
    /// </summary>
    public int GetPowerShowType()
    {
        if (PowerManager.main.PowerState == PowerState.UnLimit)
        {
            return 1;
        }
        if (PowerManager.main.IsFullPower)
        {
            return 2;
        }
        if(PowerManager.main.CurrentPowerCount<=0)
        {
            return 3;
        }
        return 4;
        
    }

    public void SetPowerShowType()
    {
        SetPowerShowType(GetPowerShowType());
    }

    /// <summary>
    /// Modes 1 unlimited, 2 full, 3 empty and 4 partial match GetPowerShowType. Any other number
    /// leaves the page unchanged.
    /// </summary>
    public void SetPowerShowType(int type)
    {
        int minute;
        int second;
        switch (type)
        {
            // The timer is made visible but its text is not set here; OnUnLimitTimerChangedEvent
            // fills it on its next tick.
            case 1:
                text_lifeCount.text = "∞";
                text_powerTimer.gameObject.SetActive(true);
                text_description.text = "Your life is full!";
                btn_ok.gameObject.SetActive(true);
                btn_video.gameObject.SetActive(false);
                btn_buy.gameObject.SetActive(false);
                break;
            case 2:
                text_powerTimer.gameObject.SetActive(false);
                text_lifeCount.text = PowerManager.main.CurrentPowerCount.ToString();
                text_description.text = "Your life is full!";
                btn_ok.gameObject.SetActive(true);
                btn_video.gameObject.SetActive(false);
                btn_buy.gameObject.SetActive(false);
                break;
            case 3:
                // The next-life wait is split into mm:ss, for example 90 seconds gives "01:30".
                minute = PowerManager.main.LeftNextSecond / 60;
                second = PowerManager.main.LeftNextSecond % 60;
                text_powerTimer.text = string.Format("{0:D2}:{1:D2}", minute, second);
                text_powerTimer.gameObject.SetActive(true);
                text_lifeCount.text = PowerManager.main.CurrentPowerCount.ToString();
                text_description.text = "Reply time for the next life.";
                btn_ok.gameObject.SetActive(false);
                // Empty mode is the only one that shows buy, and video appears only when
                // CanShowVideoButton allows it; OK is hidden so the player must pick an action or
                // close.
                btn_video.gameObject.SetActive(CanShowVideoButton());
                btn_buy.gameObject.SetActive(true);
                break;
            case 4:
                minute = PowerManager.main.LeftNextSecond / 60;
                second = PowerManager.main.LeftNextSecond % 60;
                text_powerTimer.text = string.Format("{0:D2}:{1:D2}", minute, second);
                text_powerTimer.gameObject.SetActive(true);
                text_lifeCount.text = PowerManager.main.CurrentPowerCount.ToString();
                text_description.text = "Reply time for the next life.";
                btn_ok.gameObject.SetActive(true);
                btn_video.gameObject.SetActive(false);
                btn_buy.gameObject.SetActive(false);
                break;
        }
    }

    public bool CanShowVideoButton()
    {
        // Always true in the editor, so the video path can be tried without an ad provider.
        return Application.isEditor || ADState.hasVideo("exit");
    }

    public void OnBuyClick()
    {
        // The page does not redraw here; any change in lives shows up only through the subscribed
        // power events.
        PowerManager.main.FillPower(false);
    }

    public void OnCloseClick()
    {
        // Close and OK both call Hide directly, which restores the bars and drops the
        // subscriptions.
        Hide();
    }

    public void OnOkClick()
    {
        Hide();
    }

    /// <summary>
    /// Plays the rewarded video, then adds one life and redraws. If no video is available it just
    /// hides the button.
    /// </summary>
    public void OnVideoClick()
    {
        if (CanShowVideoButton())
        {
            SDKData data = new SDKData();
            // ID 3 and the "exit" key are sent to the SDK. The same key is checked by
            // ADState.hasVideo in CanShowVideoButton.
            data.ID = 3;
            data.stringValue = "exit";
            AppFacade.Instance.GetManager<SDKManager>("SDKManager").CallSDK(new MsgInfo(data.ID, data));
            // AddPower runs as soon as CallSDK returns; nothing in this method waits for a video
            // result. SetPowerShowType then picks the new mode.
            PowerManager.main.AddPower(1);
            SetPowerShowType();
        }
        else
        {
            btn_video.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updates only when the timer is visible and power is limited, so in full mode the timer stays
    /// hidden and is not written to.
    /// </summary>
    public void OnPowerTimerChangedEvent(object sender, BaseEventArgs e)
    {
        var evt = e as OnPowerTimerChanged;
        if (evt != null)
        {
            if (text_powerTimer.gameObject.activeSelf)
            {
                if (PowerManager.main.PowerState == PowerState.Limit)
                {
                    text_powerTimer.text = string.Format("{0:D2}:{1:D2}", evt.Minute, evt.Second);
                }
            }
        }
    }

    /// <summary>
    /// Repeats GetPowerShowType's limited-state checks to move between modes 2, 3 and 4 as the
    /// count changes; in UnLimit, count events are ignored.
    /// </summary>
    public void OnPowerCountChangedEvent(object sender, BaseEventArgs e)
    {
        var evt = e as OnPowerCountChanged;
        if (evt != null)
        {
            if (PowerManager.main.PowerState == PowerState.Limit)
            {
                text_lifeCount.text = evt.PowerCount.ToString();
                if (PowerManager.main.IsFullPower)
                {
                    SetPowerShowType(2);
                }
                else if (PowerManager.main.CurrentPowerCount<=0)
                {
                    SetPowerShowType(3);
                }
                else if (PowerManager.main.CurrentPowerCount > 0 && !PowerManager.main.IsFullPower)
                {
                    SetPowerShowType(4);
                }
            }
        }
    }

    public void OnPowerStateChangedEvent(object sender, BaseEventArgs e)
    {
        var evt = e as OnPowerStateChanged;
        if (evt != null)
        {
            // A state change can move between any of the four modes, so the full selection runs
            // again.
            SetPowerShowType(GetPowerShowType());
        }
    }

    public void OnUnLimitTimerChangedEvent(object sender, BaseEventArgs e)
    {
        var evt = e as OnUnLimitTimerChanged;
        if (evt != null)
        {
            if (PowerManager.main.PowerState == PowerState.UnLimit)
            {
                // Only minutes and seconds are shown, with hours left out; for example 1:05:09
                // shows "05:09".
                text_powerTimer.text = string.Format("{0:D2}:{1:D2}", evt.Minute, evt.Second);
            }
        }
    }

    /// <summary>
    /// The saved flags reopen the bars, and each UnSubscribe matches a Subscribe made in Active.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (isTopPageActive)
        {
            TTUIPage.ShowPage<LevelTopBarPage>();
        }
        if (isLeftPageActive)
        {
            TTUIPage.ShowPage<LevelLeftBarPage>();
        }
        EventManager.main.UnSubscribe(OnPowerTimerChanged.EventId, OnPowerTimerChangedEvent);
        EventManager.main.UnSubscribe(OnPowerCountChanged.EventId, OnPowerCountChangedEvent);
        EventManager.main.UnSubscribe(OnPowerStateChanged.EventId, OnPowerStateChangedEvent);
        EventManager.main.UnSubscribe(OnUnLimitTimerChanged.EventId, OnUnLimitTimerChangedEvent);
    }
}
