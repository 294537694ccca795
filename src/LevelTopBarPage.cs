/*
 * Drives the fixed top bar that shows the life count, the life timer and the coin total, with
 * buttons that open the life, shop and settings pages. Power updates arrive through EventManager
 * subscriptions made in Active and removed in Hide. Coin updates arrive as the "COINS_CHANGE"
 * controller message, registered once in Awake. In the Limit state the count is a number and the
 * timer shows "MAX" or an mm:ss countdown; in UnLimit the count is "∞" and the timer shows
 * hh:mm:ss. Hide only starts the hide animation, and the base hide runs when that animation
 * completes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FruitGarden;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PribeZa.UI;

public class LevelTopBarPage : GamePage
{
    private Button btn_life;
    private Button btn_coin;
    private Button btn_settings;

    private Text text_lifeTime;
    private Text text_lifeCount;
    private Text text_coinCount;

    TapperEventManager m_TapperMgr;

    /// <summary>
    /// Message names passed to Controller.RegisterViewCommand; OnMessage switches on the same
    /// strings.
    /// </summary>
    List<string> m_Message = new List<string>()
    {
        "COINS_CHANGE"
    };

    public LevelTopBarPage() : base(UIType.Fixed, UIMode.DoNothing, UICollider.None)
    {
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);

        // Registered once per page instance and not removed in Hide, so coin messages can update
        // the text while the bar is hidden.
        Controller.Instance.RegisterViewCommand(this, m_Message.ToArray());

        btn_life = transform.Find("LifeBar").GetComponent<Button>();
        btn_life.onClick.AddListener(OnLifeClick);
        btn_coin = transform.Find("CoinBar").GetComponent<Button>();
        btn_coin.onClick.AddListener(OnCoinClick);
        
        btn_settings = transform.Find("Button-Settings").GetComponent<Button>();
        btn_settings.onClick.AddListener(OnSettingsClick);

        text_lifeTime = transform.Find("LifeBar/time_text").GetComponent<Text>();
        text_lifeCount = transform.Find("LifeBar/life_text").GetComponent<Text>();

        text_coinCount = transform.Find("CoinBar/coin_text").GetComponent<Text>();

        uiAnimation = go.GetComponent<UIAnimation>();
        m_TapperMgr = AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager");
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshLifeUI();
        text_coinCount.text = InitScript.GetCoinsCount().ToString();
    }

    /// <summary>
    /// Updates the count from the event value. In Limit it sets "MAX" when full and otherwise
    /// leaves the timer text to OnPowerTimerChangedEvent.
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
                    text_lifeTime.text = "MAX";
                }
            }
            else if (PowerManager.main.PowerState == PowerState.UnLimit)
            {
                text_lifeCount.text = "∞";
            }
            Debug.Log(evt.PowerCount);
        }
    }

    public void OnPowerTimerChangedEvent(object sender, BaseEventArgs e)
    {
        var evt = e as OnPowerTimerChanged;
        if (evt != null)
        {
            if (PowerManager.main.PowerState == PowerState.Limit)
            {
                if (PowerManager.main.IsFullPower)
                {
                    text_lifeTime.text = "MAX";
                }
                else
                {
                    // Splits the remaining seconds into minutes and seconds, for example 125 gives
                    // 2 and 5, shown as "02:05". D2 pads to two digits, and values above 99 print
                    // more digits.
                    int minute = evt.LeftSecond / 60;
                    int second = evt.LeftSecond % 60;
                    text_lifeTime.text = string.Format("{0:D2}:{1:D2}", minute, second);
                }
            }
        }
    }

    /// <summary>
    /// Applies only in UnLimit, where the timer text uses three fields; for example 1, 5, 9 shows
    /// "01:05:09".
    /// </summary>
    public void OnUnLimitTimerChangedEvent(object sender, BaseEventArgs e)
    {
        var evt = e as OnUnLimitTimerChanged;
        if (evt != null)
        {
            if (PowerManager.main.PowerState == PowerState.UnLimit)
            {
                int hour = evt.Hour;
                int minute = evt.Minute;
                int second = evt.Second;
                text_lifeTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
            }
        }
    }

    public void OnPowerStateChangedEvent(object sender, BaseEventArgs e)
    {
        var evt = e as OnPowerStateChanged;
        if (evt != null)
        {
            // NewState from the event picks the text. RefreshLifeUI then repeats the update from
            // PowerManager's current state, so both sources agree once the handler returns.
            if (evt.NewState == PowerState.UnLimit)
            {
                text_lifeCount.text = "∞";
            }
            else if (evt.NewState == PowerState.Limit)
            {
                text_lifeCount.text = PowerManager.main.CurrentPowerCount.ToString();
                if (PowerManager.main.IsFullPower)
                {
                    text_lifeTime.text = "MAX";
                }
            }
            RefreshLifeUI();
        }
    }

    /// <summary>
    /// Reads PowerManager directly, so it works with no event. When power is limited and not full,
    /// it leaves the timer text as it was until the next timer event.
    /// </summary>
    public void RefreshLifeUI()
    {
        if (PowerManager.main.PowerState == PowerState.Limit)
        {
            text_lifeCount.text = PowerManager.main.CurrentPowerCount.ToString();
            if (PowerManager.main.IsFullPower)
            {
                text_lifeTime.text = "MAX";
            }
        }
        else if (PowerManager.main.PowerState == PowerState.UnLimit)
        {
            text_lifeCount.text = "∞";
        }
    }

    public override void Active()
    {

        // Subscriptions are made before the show animation. Each one is paired with an UnSubscribe
        // in Hide, so every Active must be matched by a Hide or the handlers are added again.
        EventManager.main.Subscribe(OnPowerCountChanged.EventId, OnPowerCountChangedEvent);
        EventManager.main.Subscribe(OnPowerTimerChanged.EventId, OnPowerTimerChangedEvent);
        EventManager.main.Subscribe(OnPowerStateChanged.EventId, OnPowerStateChangedEvent);
        EventManager.main.Subscribe(OnUnLimitTimerChanged.EventId, OnUnLimitTimerChangedEvent);

        onShow(null);
        base.Active();
    }

    /// <summary>
    /// Does not call base.Hide here. Removing the handlers stops updates at once, while
    /// OnHideAnimationCompleted finishes the base hide after the animation.
    /// </summary>
    public override void Hide()
    {
        onHide(null);
        EventManager.main.UnSubscribe(OnPowerCountChanged.EventId, OnPowerCountChangedEvent);
        EventManager.main.UnSubscribe(OnPowerTimerChanged.EventId, OnPowerTimerChangedEvent);
        EventManager.main.UnSubscribe(OnPowerStateChanged.EventId, OnPowerStateChangedEvent);
        EventManager.main.UnSubscribe(OnUnLimitTimerChanged.EventId, OnUnLimitTimerChangedEvent);
    }

    public void OnLifeClick()
    {
        // Sends a click-count event name to TapperEventManager before opening the page;
        // OnCoinClick does the same with its own name.
        m_TapperMgr.SendEvent("icon_life_times");
        TTUIPage.ShowPage<LifePage>();
    }

    public void OnCoinClick()
    {
        m_TapperMgr.SendEvent("icon_gold_times");
        TTUIPage.ShowPage<IAPPage>();
    }

    public void OnSettingsClick()
    {
        TTUIPage.ShowPage<SettingsPage>();
    }

    /// <summary>
    /// Only "COINS_CHANGE" is handled, and it rereads the total from InitScript rather than taking
    /// it from the message body.
    /// </summary>
    public override void OnMessage(IMessage message)
    {
        base.OnMessage(message);
        switch (message.Name)
        {
            case "COINS_CHANGE":
                text_coinCount.text = InitScript.GetCoinsCount().ToString();
                break;
            default:
                break;
        }
    }

    public override void OnHideAnimationCompleted()
    {
        base.OnHideAnimationCompleted();
        base.Hide();
    }
}
