using System.Collections.Generic;
using PribeZa.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rank page: the top list from Config/Rank merged with the player's own entry, as RankItem
/// rows in a LoopScrollView.
/// </summary>
public class RankPage : TTUIPage
{
    /// <summary>
    /// The player's id in the list; the top list's entries have other ids.
    /// </summary>
    public const string PLAYER_ID = "player";

    LoopScrollView scrollView;
    GameObject rankItemView;

    public RankPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
    }

    public override void Awake(GameObject go)
    {
        base.Awake(go);
        scrollView = transform.Find("Frame/Scroll").GetComponent<LoopScrollView>();
        rankItemView = Resources.Load<GameObject>("Prefabs/RankItem");
        transform.Find("Frame/Button-Close").GetComponent<Button>().onClick.AddListener(Hide);
    }

    public override void Refresh()
    {
        base.Refresh();
        List<RankItemData> dataList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<RankItemData>>(
            Resources.Load<TextAsset>("Config/Rank").text);
        RankItemData player = new RankItemData();
        player.playerId = PLAYER_ID;
        player.userName = "You";
        // Levels cleared, as the leaderboard score sent from the home page.
        player.score = (InitScript.GetCurrentLevel() - 1).ToString();
        scrollView.SetData(rankItemView, RankItemData.CombineData(dataList, player));
    }
}
