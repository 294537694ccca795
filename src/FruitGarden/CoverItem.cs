/*
 * A covering piece that takes outer hits, shrinks away when destroyed, and returns itself to the
 * item pool. Destroy marks the piece, reports the removal, and after the shrink calls Release,
 * which unlinks it from its square and hands it to ItemFactory.
 */
using PribeZa.Tween;
using UnityEngine;
using DG.Tweening;

namespace FruitGarden {
    public class CoverItem : Item {
        public bool CanLock = false;

        protected override string typeName {
            get {
                return _typeName;
            }

            set {
                _typeName = value;
            }
        }

        public override bool OnExternalCrush(CrashType type, Item crushItem = null) {
            // Only kind 1 covers lose life; any other kind ignores the hit and returns false.
            if (kinds == 1) {
                life = life - 1;
                if (life == 0) {
                    Destroy(true);
                    baseData.hp = life;
                    GlobalDelegate.OnItemExterCrash(this);
                    EffectManager.Instance.PlayParticle(baseData, this.transform.position, null);
                    return true;
                } else if (life > 0) {
                    Refresh();
                    baseData.hp = life;
                    GlobalDelegate.OnItemExterCrash(this);
                    EffectManager.Instance.PlayParticle(baseData, this.transform.position, null);
                    return true;
                }
            }
            return false;
        }

        public override void Release() {
            // The square is unlinked only if it still points here, so a cover that has already
            // been replaced is left in place.
            if (square != null && square.CoverItem == this) {
                square.CoverItem = null;
            }
            // Cleared so the pooled object can be destroyed again once reused.
            destroying = false;

            ItemFactory.Instance.Release(baseData.id, this.gameObject);
        }

        public override void Destroy(bool es = true, float delay = 0f) {
            // Repeat calls during the 0.3 s shrink do nothing.
            if (destroying) {
                return;
            }
            destroying = true;

            LevelManager.Instance.GameState = GameState.DESTROYING;

            AppFacade.Instance.SendMessageCommand("ItemDestroy", this);

            LevelManager.Instance.AddItemDestroyData(baseData);

            transform.DOScale(Vector3.zero, DESTROY_TIME).OnComplete(delegate {
                Release();
            });

        }
    }
}
