using FruitGarden;
using UnityEngine;

namespace PribeZa.UI
{
    /// <summary>
    /// The world map (LoginPage's Play): a LevelMap of MapLocation sections in the scene, made
    /// afresh each time the page shows and removed when a game starts; with the top and left bars
    /// and the daily login reward.
    /// </summary>
    public class GameMainPage : TTUIPage
    {
        LevelMap map;

        public GameMainPage() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            Controller.Instance.RegisterViewCommand(this, "ShowHomePage");
        }

        public override void Active()
        {
            base.Active();
            LevelManager.Instance.GameState = GameState.GAME_LEVEL_PAGE;
            // The map is not part of the page's view, so it stays while level select, which closes
            // every page, is open over it.
            RemoveMap();
            map = new GameObject("LevelMap").AddComponent<LevelMap>();
            ShowPage<LevelTopBarPage>();
            ShowPage<LevelLeftBarPage>();
            if (!InitScript.IsTodayLoginRewardGot())
            {
                ShowPage<LoginRewardPage>();
            }
        }

        public override void OnMessage(IMessage message)
        {
            // "ShowHomePage" false: a level is starting.
            if (message.Name == "ShowHomePage" && !(bool)message.Body)
            {
                RemoveMap();
            }
        }

        void RemoveMap()
        {
            if (map != null)
            {
                Object.Destroy(map.gameObject);
            }
        }
    }
}
