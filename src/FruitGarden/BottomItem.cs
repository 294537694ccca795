namespace FruitGarden {
    /// <summary>
    /// Base of the pieces in a square's bottom layer (floor).
    /// </summary>
    public class BottomItem : Item {
        protected override string typeName {
            get {
                return _typeName;
            }

            set {
                _typeName = value;
            }
        }

        /// <summary>
        /// Clears the square's bottom slot only when it still points to this piece, then the object
        /// goes back to the pool.
        /// </summary>
        public override void Release() {
            if (square != null && square.BottomItem == this) {
                square.BottomItem = null;
            }
            destroying = false;

            ItemFactory.Instance.Release(baseData.id, this.gameObject);
        }

        public override void Destroy(bool es = true, float delay = 0f) {
            LevelManager.Instance.DestroyItem(this);
        }
    }
}
