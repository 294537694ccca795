namespace FruitGarden {
    /// <summary>
    /// Base of the pieces in a square's middle layer (fruit, rainbow, generator, butterfly).
    /// </summary>
    public class MiddleItem : Item {
        protected override string typeName {
            get {
                return _typeName;
            }

            set {
                _typeName = value;
            }
        }

        /// <summary>
        /// Clears the square's middle slot only when it still points to this piece, then the object
        /// goes back to the pool.
        /// </summary>
        public override void Release() {
            if (square != null && square.MiddleItem == this) {
                square.MiddleItem = null;
            }
            destroying = false;

            ItemFactory.Instance.Release(baseData.id, this.gameObject);
        }

        public override void Destroy(bool es = true, float delay = 0f) {
            LevelManager.Instance.DestroyItem(this);
        }
    }
}
