namespace FruitGarden {
    /// <summary>
    /// Fruit piece: plain (kinds 0), stripe (1, clears its row), rocket (2, clears its column) or
    /// sudoku (3, clears the 3x3 around it). Its sprite is picked by colour.
    /// </summary>
    public class MatchItem : MiddleItem {
        public override void Refresh() {
            base.Refresh();
            itemRender.sprite = itemSprites[color];
        }

        /// <summary>
        /// A special piece sets off its clear once the hit destroys it.
        /// </summary>
        public override bool OnInternalCrush(CrashType type, Item crushItem = null, bool es = true) {
            bool ret = base.OnInternalCrush(type, crushItem, es);

            if (ret && destroying) {
                if (kinds == (int)SpecialItemType.STRIPE) {
                    LevelManager.Instance.SpecialEliminate(square, EliminateType.ROW, null, es);
                } else if (kinds == (int)SpecialItemType.ROCKET) {
                    LevelManager.Instance.SpecialEliminate(square, EliminateType.COLUMN, null, es);
                } else if (kinds == 3) {
                    LevelManager.Instance.SpecialEliminate(square, EliminateType.SUDOKU, null, es);
                }
            }

            return ret;
        }
    }
}
