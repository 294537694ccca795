/*
 * Drives one button on the level map. After code sets level, Initialized loads that level's data,
 * shows its number and calls SetButtonState. SetButtonState picks the sprite and visibility from
 * the player's current level, the boss flag and the debug flag, and shows the earned stars.
 * OnClick opens the level page when the player has power, or the life page when they have none.
 */
using UnityEngine;
using LuaFramework;

public class LevelButton : MonoBehaviour
{
    [HideInInspector]
    public int level;
    public TextMesh levelNumber;
    public Sprite normal;
    public Sprite highlighting;
    public Sprite disable;
    public Sprite normal_boss;
    public Sprite highlighting_boss;
    public Sprite disable_boss;
    public SpriteRenderer buttonRenderer;
    public GameObject StarRoot;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    /// <summary>
    /// One glow effect is shared by all buttons. It is created on first access and re-parented to
    /// whichever button is the current level.
    /// </summary>
    static GameObject m_LevelEffect;
    private FruitGarden.LevelData levelData;
    static GameObject LevelEffect
    {
        get
        {
            // Unity's overloaded null check is also true after the object is destroyed, so a
            // destroyed effect gets re-created here.
            if (m_LevelEffect == null)
            {
                m_LevelEffect = Object.Instantiate(Resources.Load<GameObject>("Effects/Common/effect_rotation_glow"));
                m_LevelEffect.layer = LayerMask.NameToLayer("Map");
            }

            return m_LevelEffect;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Initialized()
    {
        // level must already be set, because levelData is read for the boss flag throughout
        // SetButtonState.
        levelData = LevelDataManager.main.GetLevelData(level);
        levelNumber.text = level.ToString();
        SetButtonState();
    }

    void SetButtonState()
    {
        
        // For example, if the current level is 5: level 5 is highlighted and gets the glow, level
        // 3 is normal, and level 7 is disabled, with its stars and number hidden, unless debug
        // mode is on.
        int currentLevel = InitScript.GetCurrentLevel();
        if (currentLevel == level)
        {
            StarRoot.SetActive(true);
            levelNumber.gameObject.SetActive(true);
            if (levelData.bossLevel)
            {
                buttonRenderer.sprite = highlighting_boss;
            }
            else
            {
                buttonRenderer.sprite = highlighting;
            }
            LevelEffect.transform.parent = this.transform;
            LevelEffect.transform.localPosition = Vector3.zero;
        }
        else if (currentLevel > level || AppConst.LevelDebugMode)
        {
            StarRoot.SetActive(true);
            levelNumber.gameObject.SetActive(true);
            if (levelData.bossLevel)
            {
                buttonRenderer.sprite = normal_boss;
            }
            else
            {
                buttonRenderer.sprite = normal;
            }
        }
        else
        {
            StarRoot.SetActive(false);
            levelNumber.gameObject.SetActive(false);
            if (levelData.bossLevel)
            {
                buttonRenderer.sprite = disable_boss;
            }
            else
            {
                buttonRenderer.sprite = disable;
            }
        }

        // Stars are only updated for reached levels. In debug mode, later levels show StarRoot,
        // but their stars are left as they were.
        if (currentLevel >= level)
        {
            int starCount = InitScript.GetStarCount(level);
            // A starCount of 2 turns on star1 and star2 and turns off star3.
            star1.SetActive(starCount >= 1);
            star2.SetActive(starCount >= 2);
            star3.SetActive(starCount >= 3);
        }

        // Boss buttons never show a number, which overrides the SetActive(true) calls above.
        if (levelData.bossLevel)
        {
            levelNumber.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        var p = PribeZa.UI.TTUIPage.GetPage<LevelSelectPage>();
        // Clicks are ignored while the level page is already open.
        if (p != null && p.isActive()) {
            return;
        }
        
        // A positive power count or the unlimited state both allow a click through. Otherwise the
        // life page opens.
        if (PowerManager.main.CurrentPowerCount > 0 || PowerManager.main.PowerState == PowerState.UnLimit)
        {
            if (level > 0 && level <= InitScript.GetMaxLevel())
            {
                // The chosen level is stored in DataNode before the page is shown.
                DataNode.CurrentSelectLevel = level;
                PribeZa.UI.TTUIPage.ShowPage<LevelSelectPage>();
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("不存在:[{0}]", level);
            }


        }
        else
        {
            PribeZa.UI.TTUIPage.ShowPage<LifePage>();
        }

    }
}
