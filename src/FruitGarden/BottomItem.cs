// Base of the pieces in a square's bottom layer (floor).
using UnityEngine;
using DG.Tweening;

namespace FruitGarden
{
    public class BottomItem : Item
    {
        protected override string typeName
        {
            get
            {
                return _typeName;
            }

            set
            {
                _typeName = value;
            }
        }

        /// <summary>
        /// Clears the square's bottom slot only when it still points to this piece, then the object
        /// goes back to the pool.
        /// </summary>
        public override void Release()
        {
            if (square != null && square.BottomItem == this)
            {
                square.BottomItem = null;
            }
            destroying = false;

            ItemFactory.Instance.Release(baseData.id, this.gameObject);
        }

        public override void Destroy(bool es = true, float delay = 0f)
        {
            if (destroying)
            {
                return;
            }
            destroying = true;

            LevelManager.Instance.GameState = GameState.DESTROYING;

            AppFacade.Instance.SendMessageCommand("ItemDestroy", this);

            if (!(this is INotNeedCollectOnDestroy))
            {
                LevelManager.Instance.AddItemDestroyData(baseData);
            }

            transform.DOScale(Vector3.zero, DESTROY_TIME).OnComplete(delegate
            {
                Release();
            });
        }
    }
}
