/*
 * A butterfly obstacle that loses one life per counted hit, shows the remaining life on a text
 * label, and sends a collection icon to the goal panel on each counted hit. Both crush paths go
 * through OnExternalCrush. That method uses the time counter kept by Update to count at most one
 * hit per half second. HandleItemCollect maps the butterfly into UI space, tweens the icon there,
 * and lowers the level target count when the icon lands.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using FruitGarden;

//蝴蝶
public class Butterfly : MiddleItem,INotNeedCollectOnDestroy {
    //生命次数显示
    private TextMesh lifeNumber;
    //两个动画
    private SkeletonAnimation sAnimation;
    //收集飞行Obj
    [SerializeField]private GameObject collectObj;
    //飞行曲线
    [SerializeField]private AnimationCurve flyCurve;

    //飞行速度
    public static readonly float FLY_SPEED = 200.0f;


    //受击上升间隔
    private float currentInterval = 0.0f;
    /// <summary>
    /// A burst of hits within 0.5 s of the last counted one lowers life only once.
    /// </summary>
    private float crushInterval = 0.5f;

    protected override void Awake() {
        base.Awake();

        lifeNumber = transform.Find("pivot/main/num/num").GetComponent<TextMesh>();
        sAnimation = transform.Find("pivot/main/spine").GetComponent<SkeletonAnimation>();
        lifeNumber.text = life.ToString();

        // Because counting starts at zero, a hit in the first 0.5 s after Awake is ignored.
        currentInterval = 0f;
    }

    void Update() {
        currentInterval += Time.deltaTime;
    }

    public override bool OnExternalCrush(CrashType type, Item crushItem = null) {
        bool canDestroy = false;

        // A piece at zero life that is not destroying goes straight to the destroy branch without
        // waiting out the interval.
        if (!destroying && life <= 0) {
            life = 0;
            canDestroy = true;
        
        } else {
            //1.增加0.5秒间隔才能受击1次（如果同时开一大波道具，只是计算1次。否则会计算2-3次）
            //2.生命-1
            if (currentInterval >= crushInterval) {
                // Example: with life 3, hits at 1.0, 1.2 and 1.6 s leave life at 2, 2 and then 1,
                // because the 1.2 s hit sees only 0.2 s elapsed.
                currentInterval = 0.0f;
                life = life - 1;
                canDestroy = true;
            }
        } 

        if (canDestroy) {
            if (life == 0) {
                GlobalDelegate.OnItemInterCrash(this);

                Destroy(true);
                baseData.hp = life;

                //处理收集
                HandleItemCollect();

                EffectManager.Instance.PlayParticle(baseData, this.transform.position, null);

                return true;
            } else if (life > 0) {
                // Every counted hit sends one icon, so the goal count drops once per hit, not once
                // per butterfly.
                GlobalDelegate.OnItemInterCrash(this);

                Refresh();
                baseData.hp = life;

                EffectManager.Instance.PlayParticle(baseData, this.transform.position, null);

                //处理收集
                HandleItemCollect();

                return true;
            }
        }
        
        // Reached when the hit fell inside the interval or took life below zero.
        return false;
    }

    /*
        处理蝴蝶飞向收集框的动画
    */    
    void HandleItemCollect() {
        // Without the page or a goal slot the hit still counts, but no icon flies and the target
        // count is not lowered.
        var gameplayPageRef = PribeZa.UI.TTUIPage.GetPage<PribeZa.UI.GamePlayPage>();
        if (gameplayPageRef == null) {
            return;
        }

        int col = LevelManager.Instance.CheckTarget(baseData);
        RectTransform target = gameplayPageRef.GetCollectTargetTrans(col);//目标
        if (target == null) {
            return;
        }

        //目标相对于world的坐标
        Vector2 targetCoord = Vector2.zero;
        // World to screen through the main camera, then screen to the target's local space through
        // the UI camera, so the icon starts over the butterfly.
        Vector2 sourceCoord = Camera.main.WorldToScreenPoint(transform.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(target, sourceCoord, PribeZa.UI.TTUIRoot.Instance.uiCamera, out targetCoord);
    

        GameObject newObj = GameObject.Instantiate(collectObj, target);
        RectTransform rt = newObj.transform as RectTransform;
        rt.anchoredPosition = targetCoord;
        rt.localScale = new Vector3(0.4f, 0.4f, 0.4f);


        //飞行图标
        RectTransform imageTran = target.transform.Find("image").transform as RectTransform;

        //开始Tweening,计算飞行时间
        float distance = Vector2.Distance(imageTran.anchoredPosition, targetCoord);
        // At 200 units per second, a 300-unit gap takes 1.5 s.
        float flyTime = distance / FLY_SPEED;

    
        rt.DOAnchorPos(imageTran.anchoredPosition, flyTime, false).OnComplete(
            delegate {
                GameObject.Destroy(newObj);
        
                LevelManager.Instance.SubTargetCount(this.baseData);
            } 
        );

    }

    public override bool OnInternalCrush(CrashType type, Item crushItem = null, bool es = true) {
        return OnExternalCrush(type, crushItem);
    }

    public override void Refresh() {
        base.Refresh();

        lifeNumber.text = life.ToString();
    
    }

}
