/*
 * Drives one level button in a level-select grid: it finds its child UI in Awake, shows the level
 * number, lock or boss icon and earned stars, and starts the level when clicked. Two paths set the
 * display. The bigLevel setter labels it with the level combined from slot, page and bigLevel,
 * while Refresh, run by the loop scroll view through OnUpdate, uses the slot number alone. Unless
 * debug mode is on, a level above the player's current level is locked and unclickable, and it
 * shows a boss icon if it is in the boss list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PribeZa.UI;
using DG.Tweening;
using LuaFramework;
using System;

public class Level : MonoBehaviour, LoopScrollView.UILoopItem, IComparable<Level>
{
    public const int LEVEL_NUM = 16;//每一页16个关卡

    [SerializeField]
    private int m_bigLevel = 0;//闯关加练习关
    public int pageNum = 0;//第几页

    [SerializeField]
    private int m_Level;//第几关

    private Button button;
    private Text numberText;
    private GameObject lockObj;
    private GameObject bossObj;
    private GameObject[] starObjs;

    private CanvasGroup canGroup;
    private Animation animation;

    public LevelPage father;

    [SerializeField]
    private Image levelImage;
    private Tween tweenDoFade;

    /// <summary>
    /// Level numbers that show a boss icon instead of a padlock while locked.
    /// </summary>
    private List<int> BossLevelList = new List<int>
    { 10,20,25,30,39,
        50,60,70,84,
        100,112,121,136,148,
        162,174,180,186,192,200 };

    public int index
    {
        get;
        private set;
    }

    public int level
    {
        get { return m_Level; }
        set { m_Level = value; }
    }

    /// <summary>
    /// 是否锁住关卡
    /// </summary>
    public bool IsLock { get { return RealLevel > InitScript.GetCurrentLevel(); } }

    /// <summary>
    /// Combines slot, page and bigLevel; for example, slot 3, page 1 and bigLevel 2 give 3 + 16 +
    /// 96 = 115.
    /// </summary>
    public int RealLevel { get { return m_Level + pageNum * LEVEL_NUM + m_bigLevel * 48; } }

    public int bigLevel
    {
        get { return m_bigLevel; }

        set
        {
            // Computed from the incoming value before the field is updated, because RealLevel
            // would still read the old one.
            var realLevel = m_Level + pageNum * LEVEL_NUM + value * 48;
            numberText.text = realLevel.ToString();
            m_bigLevel = value;

            {
                // In debug mode only the label and field change; lock, boss and star objects keep
                // whatever state they had.
                if (!AppConst.LevelDebugMode)
                {
                    if (realLevel > InitScript.GetCurrentLevel())
                    {
                        if (BossLevelList.Contains(realLevel))
                        {
                            bossObj.SetActive(true);
                            lockObj.SetActive(false);
                        }
                        else
                        {
                            lockObj.SetActive(true);
                            bossObj.SetActive(false);
                        }

                        button.interactable = false;
                        // Each starN/show sits two levels below the Stars container, so this hides
                        // or shows the whole star row.
                        starObjs[0].transform.parent.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        lockObj.SetActive(false);
                        bossObj.SetActive(false);
                        button.interactable = true;
                        starObjs[0].transform.parent.parent.gameObject.SetActive(true);
                    }

                    // Stars light cumulatively: a count of 2 shows the first two, and 3 or more
                    // shows all three.
                    int starcount = InitScript.GetStarCount(realLevel);

                    bool isact = starcount > 0;
                    starObjs[0].SetActive(isact);       //第一颗星
                    isact = starcount > 1;
                    starObjs[1].SetActive(isact);       //第二颗星
                    isact = starcount > 2;
                    starObjs[2].SetActive(isact);       //第三颗星
                }
            }
        }
    }

    void Awake()
    {
        // Child paths are fixed, so a missing level/number, lock, boss or Stars child throws here;
        // Stars needs at least three children for the star code.
        numberText = transform.Find("level/number").GetComponent<Text>();
        lockObj = transform.Find("level/lock").gameObject;
        bossObj = transform.Find("level/boss").gameObject;
        button = transform.Find("level").GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);

        canGroup = GetComponent<CanvasGroup>();
        animation = GetComponent<Animation>();

        tweenDoFade = canGroup.DOFade(1, 0.2f);
        tweenDoFade.Pause();
        tweenDoFade.SetAutoKill(false);

        Transform starTrans = transform.Find("level/Stars");
        int childCount = starTrans.childCount;
        starObjs = new GameObject[childCount];
        for (int i = 0; i < childCount; i++)
        {
            starObjs[i] = starTrans.Find("star" + (i + 1) + "/show").gameObject;
        }

        // The LevelPage is looked up on the grandparent and may be null, which OnButtonClick
        // checks for.
        father = transform.parent.parent.GetComponent<LevelPage>();
    }

    void OnButtonClick()
    {
        // Clicks are ignored while the page is animating.
        if (father != null && father.Tweening) { return; }

        GlobalDelegate.OnButtonClick();
        // Same combination as RealLevel; the result is sent with the StartGame command before this
        // page closes.
        int realLevel = m_Level + pageNum * LEVEL_NUM + bigLevel * 48;
        AppFacade.Instance.SendMessageCommand("StartGame", realLevel);
        TTUIPage.ClosePage<SmallLevelPage>();
    }

    public void Refresh()
    {
        // Shows the level within a block of 40: 41 shows 1, 80 shows 40, and level 0 shows 0.
        int tmpLevel = m_Level % 40;
        if (tmpLevel == 0 && m_Level != 0) { tmpLevel = 40; }

        numberText.text = tmpLevel.ToString();

        {
            if (!AppConst.LevelDebugMode)
            {
                // Unlike in the bigLevel setter, the lock, boss and star checks here use m_Level
                // directly, and the level image is hidden while locked.
                if (m_Level > InitScript.GetCurrentLevel())
                {
                    if (BossLevelList.Contains(m_Level))
                    {
                        bossObj.SetActive(true);
                        lockObj.SetActive(false);
                    }
                    else
                    {
                        lockObj.SetActive(true);
                        bossObj.SetActive(false);
                    }

                    levelImage.enabled = false;
                    button.interactable = false;
                    starObjs[0].transform.parent.parent.gameObject.SetActive(false);
                }
                else
                {
                    lockObj.SetActive(false);
                    bossObj.SetActive(false);
                    button.interactable = true;
                    levelImage.enabled = true;
                    starObjs[0].transform.parent.parent.gameObject.SetActive(true);
                }

                int starcount = InitScript.GetStarCount(m_Level);

                bool isact = starcount > 0;
                starObjs[0].SetActive(isact);       //第一颗星
                isact = starcount > 1;
                starObjs[1].SetActive(isact);       //第二颗星
                isact = starcount > 2;
                starObjs[2].SetActive(isact);       //第三颗星
            }
            else
            {
                // Debug mode unlocks every level but still shows earned stars.
                lockObj.SetActive(false);
                bossObj.SetActive(false);
                button.interactable = true;
                levelImage.enabled = true;

                int starcount = InitScript.GetStarCount(m_Level);

                bool isact = starcount > 0;
                starObjs[0].SetActive(isact);       //第一颗星
                isact = starcount > 1;
                starObjs[1].SetActive(isact);       //第二颗星
                isact = starcount > 2;
                starObjs[2].SetActive(isact);       //第三颗星
            }
        }
    }

    #region 实现UILoopItem接口
    public void OnUpdate(int index, GameObject item, System.Object userdata)
    {
        this.index = index;
        // Scroll indices start at 0 while levels start at 1, so index 0 becomes level 1.
        m_Level = index + 1;
        Refresh();
    }
    #endregion

    public void DoFade021()
    {
        animation.Play();
    }

    public void SetAlpha(float value)
    {
        // Guards calls made before Awake has fetched the CanvasGroup.
        if (canGroup == null)
        {
            return;
        }

        canGroup.alpha = value;
    }
     
    /// <summary>
    /// Orders by level number; equal levels compare as 0.
    /// </summary>
    public int CompareTo(Level other)
    {
        // Only m_Level is compared, so slots with the same number on different pages or bigLevels
        // compare as equal.
        if (m_Level > other.m_Level)
            return 1;
        if (m_Level == other.m_Level)
            return 0;

        return -1;
    }

    public void OnIndex()
    {

    }
}
