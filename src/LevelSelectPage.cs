/*
 * Runs the pop-up shown before a level starts. When it opens, it closes every active page and both
 * level bars. Refresh then rebuilds one goal icon per target of DataNode.CurrentSelectLevel by
 * cloning a hidden template. Play spends power through PowerManager: on success it sets
 * willPlayGame and starts the hide animation, and on failure it opens LifePage. When the animation
 * completes, Hide reads willPlayGame and either brings the level bars back or records the power
 * type and sends "StartGame". willPlayGame is the only state that carries the choice from the
 * click to Hide.
 */
using System.Collections.Generic;
using DG.Tweening;
using FruitGarden;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PribeZa.UI;

public class LevelSelectPage : GamePage
{
    private Text titleText;
    private Button button_play;
    private Button button_close;
    private Transform CollectRoot;
    /// <summary>
    /// Inactive template under CollectRoot that every goal icon is cloned from.
    /// </summary>
    private GameObject targetObj;
    /// <summary>
    /// Set only by OnPlayClick after power was spent; Hide reads it to choose between starting the
    /// level and restoring the bars.
    /// </summary>
    private bool willPlayGame;

    public LevelSelectPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        titleText = transform.Find("Frame/Tittle/Text").GetComponent<Text>();
        button_play = transform.Find("Frame/Button-Play").GetComponent<Button>();
        button_close = transform.Find("Frame/Button-Close").GetComponent<Button>();

        CollectRoot = transform.Find("Frame/Collect/Root");
        // The template is deactivated so that Refresh's active-child sweep never destroys it, and
        // each clone is switched on by hand.
        targetObj = CollectRoot.Find("target").gameObject;
        targetObj.SetActive(false);
        button_play.onClick.AddListener(OnPlayClick);
        button_close.onClick.AddListener(OnCloseClick);
        uiAnimation = go.GetComponent<UIAnimation>();
    }

    public override void Active()
    {
        onShow(null);
        // Cleared on every open so that a Play choice from an earlier showing cannot start a game
        // when the page is just closed.
        willPlayGame = false;
        // HideOtherPage closes every active page, and the two bars are then closed by name;
        // base.Active runs last, after the screen has been cleared.
        HideOtherPage();
        TTUIPage.ClosePage<LevelTopBarPage>();
        TTUIPage.ClosePage<LevelLeftBarPage>();
        base.Active();
    }

    private void HideOtherPage()
    {
        foreach (KeyValuePair<string, TTUIPage> pair in TTUIPage.allPages)
        {
            if (pair.Value.isActive())
            {
                TTUIPage.ClosePage(pair.Value);
            }
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        titleText.text = string.Format("Level - {0}", DataNode.CurrentSelectLevel);
        // Only active children are destroyed, so the inactive template stays. Unity's Destroy is
        // deferred to the end of the frame, so childCount and the indices do not shift while this
        // loop runs.
        for (int i = 0; i < CollectRoot.childCount; i++)
        {
            if (CollectRoot.GetChild(i).gameObject.activeSelf)
            {
                GameObject.Destroy(CollectRoot.GetChild(i).gameObject);
            }
        }

        var lvInfo = LevelDataManager.main.GetLevelData(DataNode.CurrentSelectLevel);
        // With no level data or no target list, the collect row stays empty but the title is still
        // set.
        if (lvInfo != null && lvInfo.targetList != null)
        {
            for (int i = 0; i < lvInfo.targetList.Count; i++)
            {
                var d = lvInfo.targetList[i];
                if (d != null)
                {
                    var _tf = GameObject.Instantiate(targetObj, CollectRoot);
                    _tf.SetActive(true);
                    _tf.transform.localScale = Vector3.one;
                    var _img = _tf.GetComponent<Image>();
                    // Default icon size; some item types are shrunk below.
                    _img.rectTransform.sizeDelta = new Vector2(68, 68);
                    _tf.transform.Find("num").GetComponent<Text>().text = d.count.ToString();

                    // Jelly icons take the sprite for their own colour. Every other item asks for
                    // colour 0, and wooden boxes and one-way items get a smaller 60x60 frame.
                    if (d.itemData.id == (int) ItemType.JELLY)
                    {
                        _img.sprite = ItemFactory.Instance.GetItemSprite(d.itemData.id, d.itemData.color);
                    }
                    else
                    {
                        _img.sprite = ItemFactory.Instance.GetItemSprite(d.itemData.id, 0);
                        if (d.itemData.id == (int) ItemType.WOODENBOXFIVE || d.itemData.id == (int) ItemType.WOODENBOX || d.itemData.id == (int)ItemType.ONE_WAY_ITEM)
                        {
                            _img.rectTransform.sizeDelta = new Vector2(60, 60);
                        }
                    }
                }
            }
        }
    }

    public void OnPlayClick()
    {
        AppFacade.Instance.GetManager<TapperEventManager>("TapperEventManager").SendEvent("btn_start_times");
        // When CostPower fails, the pop-up stays open and LifePage is shown on top of it.
        if (PowerManager.main.CostPower())
        {
            willPlayGame = true;
            onHide(null);
        }
        else
        {
            TTUIPage.ShowPage<LifePage>();
        }
    }

    public void OnCloseClick()
    {
        willPlayGame = false;
        onHide(null);
    }

    /// <summary>
    /// Hide runs only after the hide animation ends, so the game start or the bar restore happens
    /// once the pop-up has finished animating out.
    /// </summary>
    public override void OnHideAnimationCompleted()
    {
        base.OnHideAnimationCompleted();
        Hide();
    }

    public override void Hide()
    {
        base.Hide();
        if (!willPlayGame)
        {
            TTUIPage.ShowPage<LevelTopBarPage>();
            TTUIPage.ShowPage<LevelLeftBarPage>();
        }
        else
        {
            // The power state is read at hide time, after CostPower. Limit maps to 1 and UnLimit
            // to 2, and any other state gives 0.
            if (PowerManager.main.PowerState == PowerState.Limit)
            {
                LevelManager.Instance.StartGamePowerType = 1;
            }
            else if (PowerManager.main.PowerState == PowerState.UnLimit)
            {
                LevelManager.Instance.StartGamePowerType = 2;
            }
            else
            {
                LevelManager.Instance.StartGamePowerType = 0;
            }
            AppFacade.Instance.SendMessageCommand("StartGame", DataNode.CurrentSelectLevel);
        }
    }
}
