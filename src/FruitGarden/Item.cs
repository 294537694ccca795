/*
 * Defines the abstract base for board pieces and two helper types: DoMoveData carries a push
 * direction and strength, and ItemCrushEvent is the event type for crush notices. Item finds its
 * pivot and sprite children in Awake, tracks colour, kind, life and its square, and lowers life on
 * internal crushes. It plays named animations through DOTween or its Animator while flagging
 * tweening and the level game state. Update runs a damped spring that lets a pushed piece wobble
 * and settle back onto its square. Subclasses supply Release, Destroy and typeName.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace FruitGarden {
    public class DoMoveData {
        public Vector3 dir;
        public float strength;

    }

    public class ItemCrushEvent : UnityEvent<Item, CrashType> {

    }

    public abstract class Item : MonoBehaviour {
        public int color;
        public int kinds = 0;
        public int maxLife;
        /// <summary>
        /// Captured in Awake so that ResetOrder can undo SetOrder.
        /// </summary>
        private int originalOrder;//原始顺序   

        public Square square;

        public bool updateFlag = false;   
        public bool onForce = false;

        public float delayCollectTime = 0f;

        /// <summary>
        /// Captured in Awake; the Show animation grows the piece back to this scale.
        /// </summary>
        public Vector3 originalScale;

        public BaseItemData baseData;

        protected abstract string typeName { get; set; }

        public Animator animator;

        //最后一次消除标记
        private int m_inpuls = 0;        

        //是否可以生成
        public bool Genable = false;

        //是否正在操销毁
        public bool destroying = false;

        //是否正在Tween
        public bool tweening = false;

        //pivot 偏移
        private Transform pivot;
        private Transform itemTran;
        //图片
        protected SpriteRenderer itemRender;
        [SerializeField]
        public Sprite[] itemSprites;

        public static readonly string[] COLOR = { "red", "green", "blue", "yellow", "purple", "orange" };

        /// <summary>
        /// Static, so a single pair of events is shared by every item.
        /// </summary>
        protected static ItemCrushEvent m_OnInterCrush = new ItemCrushEvent();
        protected static ItemCrushEvent m_OnExterCrush = new ItemCrushEvent();

        public static float DESTROY_TIME = 0.3f;


        public static ItemCrushEvent OnInterCrush{
            get {
                return m_OnInterCrush;
            }
        }

        public static ItemCrushEvent OnExterCrush {
            get {
                return m_OnExterCrush;
            }
        }

        public abstract void Release();
        public abstract void Destroy(bool es = true, float delay = 0f);

        public int life = 1;
        private Vector3 m_Impuls = Vector3.zero;

        protected string _typeName = string.Empty;
        /// <summary>
        /// Running offset from the rest position built up by impulses; Update uses it as the
        /// spring's stretch.
        /// </summary>
        private Vector3 currentDeltaPos = Vector3.zero;

        //作用于Square
        public Vector3 Impuls {
            get {
                return m_Impuls;
            }
            set {
                m_Impuls = value;
            }
        }

        public void SetImpuls(Square target) {
            if (target == null) {
                return;
            }

            //last impuls try again
            if (m_inpuls != 0) {
                return;
            }
        }

        /// <summary>
        /// Stops any push motion and the settle-back step.
        /// </summary>
        public void ReSetImpuls() {
            m_inpuls = 0;
            onForce = false;
            Impuls = Vector3.zero;
        }

        /// <summary>
        /// Fades the sprite alpha to 0 over 0.5 s without destroying the piece.
        /// </summary>
        public void DoHide() {
            itemRender.DOFade(0, 0.5f);
        }

        private static Material m_DefaultMat;

        public static Material DefaultMat {
            get {
                // Created on first use, then shared by every item.
                if (m_DefaultMat == null) {
                    m_DefaultMat = new Material(Shader.Find("Sprites/Default"));
                }
                return m_DefaultMat;
            }
        }

        /// <summary>
        /// Expects children named pivot and pivot/item, the latter carrying the SpriteRenderer; the
        /// sorting order and scale read here are the values restored later.
        /// </summary>
        protected virtual void Awake() {
            pivot = transform.Find("pivot");
            itemTran = transform.Find("pivot/item");
            animator = GetComponent<Animator>();
            itemRender = itemTran.GetComponent<SpriteRenderer>();
            destroying = false;
            updateFlag = true;
            delayCollectTime = 0f;
            originalOrder = itemRender.sortingOrder;
            originalScale = transform.localScale;
        }

        /// <summary>
        /// Clears the motion state and the local offset, rotation and scale of the pivot and sprite
        /// child, so a pooled piece starts clean; life, colour and data are left as they are.
        /// </summary>
        public virtual void ResetItem() {
            m_inpuls = 0;
            delayCollectTime = 0;
            m_Impuls = Vector3.zero;
            currentDeltaPos = Vector3.zero;
            onForce = false;   
            pivot.localPosition = Vector3.zero;
            pivot.localRotation = Quaternion.Euler(0, 0, 0);
            itemTran.localScale = Vector3.one;
            pivot.localScale = Vector3.one;
            itemTran.localPosition = Vector3.zero;
            itemTran.localRotation = Quaternion.Euler(0, 0, 0);       

        }

        protected virtual void Start() {

        }

        public Sprite GetCurrentSprite() {
            return itemRender.sprite;
        }
        //动画完成
        public void OnCompoundFinished() {
            tweening = false;
        }

        public virtual void SetItemData(BaseItemData baseData) {
            this.baseData = baseData;
        }

        public virtual void SetType(string name) {
            typeName = name;
        }

        public virtual bool OnExternalCrush(CrashType type, Item crushItem = null) {
            return false;
        }

        /// <summary>
        /// Stripes, rockets and sudokus are the pieces a rainbow swap creates.
        /// </summary>
        public bool IsSpecialEliminate() {
            return baseData.id == (int)ItemType.STRIPE || baseData.id == (int)ItemType.ROCKET || baseData.id == (int)ItemType.SUDOKU;
        }

        /// <summary>
        /// Shaking is switched on only while layer 0 is in the Idle state, so it never starts over
        /// another state; switching off always applies.
        /// </summary>
        public void SetShake(bool flag) {
            if (flag) {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
                    animator.SetBool("itemDown", flag);
                }
            } else {
                if(!flag) animator.SetBool("itemDown", flag);
            }

        }

        /// <summary>
        /// A piece at life 0 that is not destroying stays at 0 and gets destroyed; otherwise life
        /// drops by one. A piece that is already destroying at life 0 falls to -1 and returns
        /// false.
        /// </summary>
        public virtual bool OnInternalCrush(CrashType type, Item crushItem = null,bool es = true) {
            if (!destroying && life <= 0) {
                life = 0;
            } else {
                life = life - 1;
            }


            // Raised on every call, before the outcome is known.
            m_OnInterCrush.Invoke(this, type);            

            if (life == 0) {
                GlobalDelegate.OnItemInterCrash(this);

                Destroy(es);
                baseData.hp = life;


                EffectManager.Instance.PlayParticle(baseData, this.transform.position, null);

                return true;
            } else if (life > 0) {
                GlobalDelegate.OnItemInterCrash(this);

                // Example: life 2 becomes 1, the sprite refreshes, and true is returned without
                // destroying.
                Refresh();
                baseData.hp = life;

                EffectManager.Instance.PlayParticle(baseData, this.transform.position, null);
                return true;
            }
            return false;
        }

        /**
        * 移动到目标位置
        */ 
        public virtual void MoveToSquare(Square square) {
            transform.DOMove(square.transform.localPosition, 0.2f).SetEase(Ease.OutBounce);
        }

        public virtual void OnUpdate() {
            
        }

        public virtual void OnMoveFinished() {

        }

        void Update() {
            // Speed is capped at 4, e.g. (8,0,0) becomes (4,0,0); 16 is that cap squared.
            if (m_Impuls != Vector3.zero) {
                if (m_Impuls.sqrMagnitude > 16f) {
                    m_Impuls = m_Impuls.normalized * 4f;                    
                }
                // Moves by the impulse, then pulls back by the accumulated offset times the frame
                // time, so the piece drifts out and eases back.
                Vector3 deltaPos = m_Impuls * Time.deltaTime;
                transform.position = transform.position + deltaPos;
                currentDeltaPos += deltaPos;

                deltaPos = currentDeltaPos * Time.deltaTime;
                transform.position = transform.position - deltaPos;
                currentDeltaPos -= deltaPos;

                // Damping works in three steps: lose a frame-time share, subtract three times the
                // offset as a spring force, then scale by max(0, 1 - 6·dt), which is 0.88 at dt
                // 0.02.
                m_Impuls = m_Impuls - m_Impuls * Time.deltaTime; //速度慢慢变0
                m_Impuls = m_Impuls - currentDeltaPos * 3f;
                m_Impuls = m_Impuls * Mathf.Max(0, 1 - Time.deltaTime * 6);

                // Below 2·dt (0.04 at 50 fps) the push counts as over, and onForce hands off to
                // the settle step.
                if (m_Impuls.magnitude < Time.deltaTime * 2f) {
                    onForce = true;
                    currentDeltaPos = Vector3.zero;
                    m_Impuls = Vector3.zero;
                    return;
                }
            }

            // Settle step: move 20% of the remaining gap to the square each frame, snap when
            // within 0.01, and clear onForce once exactly in place; square must be set.
            if (onForce) {
                if (transform.position != square.transform.position) {
                    transform.position = Vector3.Lerp(transform.position, square.transform.position, 0.2f);
                    if (Vector3.Distance(transform.position, square.transform.position) < 0.01f) {
                        transform.position = square.transform.position;
                    }
                } else {
                    onForce = false;
                }
            }
        }

        public virtual void Refresh() {

        }

        public virtual void SetItemMask() {
            itemRender.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        }


        public virtual void PlayClearSound() {

        }

        /// <summary>
        /// Adds to the current order instead of setting it, so repeated calls stack; ResetOrder
        /// restores the Awake value.
        /// </summary>
        public void SetOrder(int order) {
            itemRender.sortingOrder += order;
        }

        public void ResetOrder() {
            itemRender.sortingOrder = originalOrder;
        }

        public virtual void PlayAnimation(string animName, System.Action action = null,object userdata = null) {
            // Shared completion for the tween branches: it clears tweening and runs the caller's
            // action. An unknown name starts nothing and never runs the action.
            var onComplete = new DG.Tweening.TweenCallback(delegate {
                tweening = false;
                if (action != null)
                    action();
            });

            // Both compound branches drive the Animator and never call onComplete, so tweening
            // stays set until OnCompoundFinished and the action is never run; only the sudoku
            // branch marks the game state as tweening.
            if (animName == "ChangeToSudoku") {
                tweening = true;

                LevelManager.Instance.GameState = GameState.TWEENING;
                animator.SetTrigger("compound");
                EffectManager.Instance.AddParticleAtTrans(EffectName.SYNTHETISE, this.transform);               
            } else if (animName == "ChangeToStripe") {
                tweening = true;

                animator.SetTrigger("compound");
                EffectManager.Instance.AddParticleAtTrans(EffectName.SYNTHETISE, this.transform);
            } else if (animName == "ChangetoColorful") {
                tweening = true;

                LevelManager.Instance.GameState = GameState.TWEENING;
                transform.DOShakeScale(1.0f, 0.2f, 10, 90, true).OnComplete(onComplete);
                EffectManager.Instance.AddParticleAtTrans(EffectName.SYNTHETISE, this.transform);
            } else if (animName == "ChangeToVirus") {
                tweening = true;
                LevelManager.Instance.GameState = GameState.TWEENING;
                transform.DOShakeScale(0.5f, 0.2f, 10, 90, true).OnComplete(onComplete);
           } else if (animName == "MoveToUp") {
                tweening = true;

                LevelManager.Instance.GameState = GameState.TWEENING;
                transform.DOMove(square.GetUpPos(), 0.3f).OnComplete(onComplete);               
            } else if (animName == "MoveToDown") {
                tweening = true;

                LevelManager.Instance.GameState = GameState.TWEENING;
                transform.DOMove(square.GetBottomPos(), 0.3f).OnComplete(onComplete);               
            } else if (animName == "MoveToLeft") {
                tweening = true;

                LevelManager.Instance.GameState = GameState.TWEENING;
                transform.DOMove(square.GetLeftPos(), 0.3f).OnComplete(onComplete);
            } else if (animName == "MoveToRight") {
                tweening = true;

                LevelManager.Instance.GameState = GameState.TWEENING;
                transform.DOMove(square.GetRightPos(), 0.3f).OnComplete(onComplete);
            } else if (animName == "MoveToSquare") {
                tweening = true;
                LevelManager.Instance.GameState = GameState.TWEENING;
                transform.DOMove(square.transform.position, 0.5f).SetDelay(0.15f).SetEase(Ease.OutBack).OnComplete(onComplete);
            } else if (animName == "Show") {
                // Grows from zero to originalScale with a full spin after a 0.2 s delay, and
                // leaves the game state alone.
                tweening = true;
                transform.localScale = Vector3.zero;
                transform.DOScale(originalScale, 0.4f).SetDelay(0.2f).OnComplete(onComplete);
                transform.DORotate(Vector3.forward * 360, 0.4f, RotateMode.LocalAxisAdd).SetDelay(0.2f);
            } else if (animName == "BE_BOOM_AWAY") {
                tweening = true;

                // userdata must be a non-null DoMoveData. The outward offset is dir × strength /
                // 16, so strength 4 along x moves 0.25 out in 0.15 s and back in 0.3 s.
                DoMoveData doMoveData = (DoMoveData)userdata;

                var mySequence = DOTween.Sequence();
				Vector3 randPath = doMoveData.dir * doMoveData.strength * 0.25f;
                Vector3 source = transform.position;
                mySequence.Append(transform.DOMove(source + randPath*0.25f, 0.15f).SetEase (Ease.InOutExpo));
                mySequence.Append(transform.DOMove(source, 0.3f).SetEase (Ease.InOutExpo));
                mySequence.OnComplete(onComplete);
                mySequence.Play();
            }

        }

        /*
        * 使用引导时请重载
        */
        public virtual void DoGuide() {
            // Guide mode moves the sprite to the Guide layer and turns masking off; ResetGuide
            // restores the Default layer and inside-mask, whatever they were before.
            itemRender.gameObject.layer = LayerMask.NameToLayer("Guide");
            itemRender.maskInteraction = SpriteMaskInteraction.None;
        }

        /*
         * 释放引导时请重载
         */
        public virtual void ResetGuide() {
            itemRender.gameObject.layer = LayerMask.NameToLayer("Default");
            itemRender.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        }

    }
}
