/*
 * A BottomItem whose sprite follows its remaining life, so life 2 shows itemSprites[1]; repeat
 * destroy calls are ignored, and the base always gets true.
 */
namespace FruitGarden {
    public class FloorItem : BottomItem {
        public override void Refresh() {
            itemRender.sprite = itemSprites[life - 1];
        }

        public override void Destroy(bool es = true, float delay = 0f) {
            if (destroying) {
                return;
            }
            base.Destroy(true);
        }
    }
}
