using FruitGarden;
using UnityEngine;

namespace PribeZa.UI
{
    /// <summary>
    /// The level list (HomePage's Play): groups of 20 levels (Prefabs/LevelPage) in a
    /// LoopScrollView, scrolled to the group of the current level, with the top and left bars and
    /// the daily login reward.
    /// </summary>
    public class GameLevelPage : TTUIPage
    {
        /// <summary>
        /// Levels in one LevelPage group.
        /// </summary>
        public const int GROUP_SIZE = 20;

        LoopScrollView scrollView;
        GameObject levelPageView;

        public GameLevelPage() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            scrollView = transform.Find("Scroll").GetComponent<LoopScrollView>();
            levelPageView = Resources.Load<GameObject>("Prefabs/LevelPage");
        }

        public override void Active()
        {
            base.Active();
            LevelManager.Instance.GameState = GameState.GAME_LEVEL_PAGE;
            ShowPage<LevelTopBarPage>();
            ShowPage<LevelLeftBarPage>();
            if (!InitScript.IsTodayLoginRewardGot())
            {
                ShowPage<LoginRewardPage>();
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            // Enough groups for every level loaded: 45 levels make 3 groups.
            int groupCount = (LevelDataManager.main.LevelCount + GROUP_SIZE - 1) / GROUP_SIZE;
            scrollView.SetData(levelPageView, new object[groupCount]);
            // After the last level the current level lies past the list, so the last group shows.
            int group = Mathf.Min((InitScript.GetCurrentLevel() - 1) / GROUP_SIZE, groupCount - 1);
            scrollView.ScrollTo(group);
        }
    }
}
