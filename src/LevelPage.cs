/*
 * One page of the level-select scroll view, showing a group of levels and three star-reward chests
 * for that group. The scroll view calls OnUpdate to bind the item to a group index. Refresh then
 * numbers each child Level, adds up its stars into the slider, and shows each chest as claimed or
 * clickable. OnIndex replays a fade-in of the levels, guarded by the tweening flag, and a
 * "REWARDS_STARS_CHAGED" message runs Refresh again so claimed chests update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelPage : MonoBehaviour, LoopScrollView.UILoopItem, IView
{
    int m_GroupNum;
    Transform m_LevelRoot;
    List<Level> m_LevelList;
    Text titleNum;

    Button btn_gift1_close;
    Button btn_gift2_close;
    Button btn_gift3_close;

    GameObject btn_gift1_open;
    GameObject btn_gift2_open;
    GameObject btn_gift3_open;

    Slider starsSlider;

    bool tweening;

    /// <summary>
    /// Stars needed to fill the slider. Refresh divides the group's total by this, so 45 stars
    /// gives 0.75.
    /// </summary>
    int starsSum = 60;

    string[] m_MessageList = { "REWARDS_STARS_CHAGED" };
    void Awake()
    {
        Controller.Instance.RegisterViewCommand(this, m_MessageList);
        // initLevels fills m_LevelList, which Refresh and ShowGameLevel both read, so it must run
        // before either.
        initLevels();
        titleNum = transform.Find("tittle/Text").GetComponent<Text>();

        btn_gift1_close = transform.Find("StarRewards/gift1/close").GetComponent<Button>();
        btn_gift2_close = transform.Find("StarRewards/gift2/close").GetComponent<Button>();
        btn_gift3_close = transform.Find("StarRewards/gift3/close").GetComponent<Button>();

        btn_gift1_open = transform.Find("StarRewards/gift1/open").gameObject;
        btn_gift2_open = transform.Find("StarRewards/gift2/open").gameObject;
        btn_gift3_open = transform.Find("StarRewards/gift3/open").gameObject;

        btn_gift1_close.onClick.AddListener(OnGift1Click);
        btn_gift2_close.onClick.AddListener(OnGift2Click);
        btn_gift3_close.onClick.AddListener(OnGift3Click);

        starsSlider = transform.Find("StarRewards/slider").GetComponent<Slider>();
    }

    void OnDisable()
    {
        // Disabling the object stops its coroutines, so ShowGameLevel may never reach its own
        // reset. Clearing the flag here keeps OnIndex from being blocked the next time the object
        // is enabled.
        tweening = false;
    }

    void Start()
    {
        
    }

    void OnGift1Click()
    {
        PribeZa.UI.TTUIPage.ShowPage<PribeZa.UI.StarsRewardsPage>();
        // The chest index sent is 0, 1 or 2 for the three buttons, paired with the current group.
        AppFacade.Instance.SendMessageCommand("ON_SHOW_STAR_REWARDS_PAGE", new StarRewardData(m_GroupNum, 0));
    }

    void OnGift2Click()
    {
        PribeZa.UI.TTUIPage.ShowPage<PribeZa.UI.StarsRewardsPage>();
        AppFacade.Instance.SendMessageCommand("ON_SHOW_STAR_REWARDS_PAGE", new StarRewardData(m_GroupNum, 1));
    }

    void OnGift3Click()
    {
        PribeZa.UI.TTUIPage.ShowPage<PribeZa.UI.StarsRewardsPage>();
        AppFacade.Instance.SendMessageCommand("ON_SHOW_STAR_REWARDS_PAGE", new StarRewardData(m_GroupNum, 2));
    }
    void initLevels()
    {
        m_LevelList = new List<Level>();
        m_LevelRoot = transform.Find("Levels");
        // Levels are collected in child order, and that order fixes each one's level number in
        // Refresh.
        for (int i = 0; i < m_LevelRoot.childCount; i++)
        {
            Level level = m_LevelRoot.GetChild(i).GetComponent<Level>();
            m_LevelList.Add(level);
        }
    }

    void Refresh()
    {
        int count = 0;
        titleNum.text = (m_GroupNum + 1).ToString();
        for (int i = 0; i < m_LevelList.Count; i++)
        {
            Level info = m_LevelList[i];
            // Numbers run on across groups: child i of group g gets i + 1 + GROUP_SIZE * g. With a
            // group size of 15, the first child of group 2 is level 31.
            info.level = i + 1 + PribeZa.UI.GameLevelPage.GROUP_SIZE * m_GroupNum;
            info.Refresh();
            int starCount = InitScript.GetStarCount(info.level);
            // A negative star count is counted as zero so it can't lower the group's total.
            if (starCount < 0)
            {
                starCount = 0;
            }
            count += starCount;
        }
        // Each chest shows its open image once claimed and its clickable closed button otherwise,
        // never both.
        bool b1 = InitScript.GetStarRewardHasGet(m_GroupNum, 0);
        btn_gift1_open.SetActive(b1);
        btn_gift1_close.gameObject.SetActive(!b1);
        bool b2 = InitScript.GetStarRewardHasGet(m_GroupNum, 1);
        btn_gift2_open.SetActive(b2);
        btn_gift2_close.gameObject.SetActive(!b2);
        bool b3 = InitScript.GetStarRewardHasGet(m_GroupNum, 2);
        btn_gift3_open.SetActive(b3);
        btn_gift3_close.gameObject.SetActive(!b3);
        starsSlider.value = (float)count / starsSum;
    }

    public void OnUpdate(int index, GameObject item, object userdata)
    {
        this.index = index;
        m_GroupNum = index;
        Refresh();
    }

    public void OnIndex()
    {
        if (!tweening)
        {
            // Stop and start go by name together, because StopCoroutine with a string only stops
            // coroutines that were started with that same string.
            StopCoroutine("ShowGameLevel");
            StartCoroutine("ShowGameLevel");
        }
    }

    IEnumerator ShowGameLevel()
    {
        tweening = true;
        var items = m_LevelList;
        foreach (var item in items)
        {
            item.SetAlpha(0);
        }
        // Levels stay invisible for 0.1 s, then fade in one after another, 0.01 s apart.
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < items.Count; i++)
        {
            var level = items[i];
            level.DoFade021();
            level.Refresh();
            yield return new WaitForSeconds(0.01f);
        }
        tweening = false;
        yield return 0;
    }

    public int index { get; private set; }

    public bool Tweening
    {
        get { return tweening; }
    }

    public void OnMessage(IMessage message)
    {
        switch (message.Name)
        {
            case "REWARDS_STARS_CHAGED":
                Refresh();
                break;
        }
    }
}
