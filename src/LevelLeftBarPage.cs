/*
 * Shows the left-side level bar with gift, task and rank buttons, and keeps the gift button's
 * countdown running. Awake looks up the buttons and the tracking-event manager once. Active shows
 * the page, decides whether the gift button appears and, if it does, starts a one-second timer
 * loop that hides the button again when the package ends. Hiding happens in two steps: Hide only
 * starts the hide animation, and the page is hidden for real when that animation reports it has
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelLeftBarPage : GamePage
{
    Button btn_gift;
    Button btn_task;
    Button btn_rank;

    TapperEventManager m_TapperMgr;

    Text text_giftPackage_timer;

    public LevelLeftBarPage() : base(PribeZa.UI.UIType.Fixed, PribeZa.UI.UIMode.DoNothing, PribeZa.UI.UICollider.None)
    {
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        uiAnimation = go.GetComponent<UIAnimation>();
        btn_gift = transform.Find("Gift").GetComponent<Button>();
        btn_task = transform.Find("Task").GetComponent<Button>();
        btn_rank = transform.Find("Rank").GetComponent<Button>();
        text_giftPackage_timer = btn_gift.transform.Find("Rect2/Text").GetComponent<Text>();

        btn_gift.onClick.AddListener(OnGiftClick);
        btn_rank.onClick.AddListener(OnRankClick);
        btn_task.onClick.AddListener(OnTaskClick);
        m_TapperMgr = AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager");
    }

    public override void Active()
    {
        onShow(null);
        base.Active();
        btn_gift.gameObject.SetActive(GiftPackageComponent.main.HasPackage());
        if (btn_gift.gameObject.activeSelf)
        {
            // The coroutine runs on the gift button's own component, so it also stops if that
            // button's object is deactivated.
            btn_gift.StartCoroutine(GiftPackageTimer());
        }
    }

    IEnumerator GiftPackageTimer()
    {
        // The loop keeps ticking while a package exists, its time limit still applies and the page
        // is active. When any of these fails, the loop ends and the button is hidden below.
        while (GiftPackageComponent.main.HasPackage() && GiftPackageComponent.main.OnTimeLimitDate() && isActive())
        {
            var ts = GiftPackageComponent.main.timeSpan;
            // TotalHours is cast so the hours don't wrap at a day: 1 day 2 h 3 min 4 s shows as
            // "26:03:04".
            text_giftPackage_timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            yield return new WaitForSeconds(1);
        }
        btn_gift.gameObject.SetActive(false);
    }

    public override void Hide()
    {
        onHide(null);
    }

    public override void OnHideAnimationCompleted()
    {
        // base.Hide runs only here, once the animation started by Hide has finished.
        base.Hide();
        base.OnHideAnimationCompleted();
    }

    public void OnGiftClick()
    {
        PribeZa.UI.TTUIPage.ShowPage<PribeZa.UI.NewComerPackagePage>();

    }

    public void OnRankClick()
    {
        // The tracking event is sent before the page opens, so a tap is counted whether or not the
        // rank page shows.
        m_TapperMgr.SendEvent("icon_ranking_times");
        PribeZa.UI.TTUIPage.ShowPage<RankPage>();
    }

    public void OnTaskClick()
    {
        m_TapperMgr.SendEvent("icon_task_times");
        PribeZa.UI.TTUIPage.ShowPage<TaskPage>();
    }
}
