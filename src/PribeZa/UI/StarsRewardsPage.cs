using UnityEngine;
using UnityEngine.UI;

namespace PribeZa.UI
{
    /// <summary>
    /// The level list's star gift: one of a group's three gifts, standing at a third, two thirds and
    /// all of the group's 60 stars. It shows the stars needed, the group's stars and the coins; Get,
    /// there once the group has the stars and the gift is not taken, grants the coins once.
    /// </summary>
    public class StarsRewardsPage : TTUIPage
    {
        /// <summary>
        /// Coins of the group's three gifts, in the order of LevelPage's gift1..gift3.
        /// </summary>
        static readonly int[] rewardCoins = { 50, 100, 200 };

        Text need_text;
        Text stars_text;
        Text coins_text;
        Button button_get;

        StarRewardData rewardData;

        public StarsRewardsPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
            need_text = transform.Find("Frame/need/Text").GetComponent<Text>();
            stars_text = transform.Find("Frame/stars/Text").GetComponent<Text>();
            coins_text = transform.Find("Frame/coins/Text").GetComponent<Text>();
            button_get = transform.Find("Frame/Button-Get").GetComponent<Button>();
            button_get.onClick.AddListener(OnGetClick);
            transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
            Controller.Instance.RegisterViewCommand(this, "ON_SHOW_STAR_REWARDS_PAGE");
        }

        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {
                case "ON_SHOW_STAR_REWARDS_PAGE":
                    rewardData = (StarRewardData)message.Body;
                    // Gift 0 needs 20 stars, gift 1 40 and gift 2 all 60.
                    int need = 20 * (rewardData.index + 1);
                    int stars = GetGroupStars(rewardData.group);
                    need_text.text = need.ToString();
                    stars_text.text = stars.ToString();
                    coins_text.text = rewardCoins[rewardData.index].ToString();
                    button_get.gameObject.SetActive(stars >= need && !InitScript.GetStarRewardHasGet(rewardData.group, rewardData.index));
                    break;
            }
        }

        /// <summary>
        /// The group's stars counted as LevelPage counts them: GROUP_SIZE levels from the group's
        /// first, a level with no result counting 0.
        /// </summary>
        int GetGroupStars(int group)
        {
            int count = 0;
            int first = group * GameLevelPage.GROUP_SIZE + 1;
            for (int level = first; level < first + GameLevelPage.GROUP_SIZE; level++)
            {
                count += Mathf.Max(0, InitScript.GetStarCount(level));
            }
            return count;
        }

        void OnGetClick()
        {
            GlobalDelegate.OnButtonClick();
            int coins = rewardCoins[rewardData.index];
            InitScript.AddCoinsCount(coins);
            InitScript.SetStarRewardHasGet(rewardData.group, rewardData.index);
            Hide();
            GetPropPage.ShowGetCoinsPage(coins);
            AppFacade.Instance.SendMessageCommand("REWARDS_STARS_CHAGED");
        }
    }
}
