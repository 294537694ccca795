using UnityEngine;
using UnityEngine.EventSystems;

namespace FruitGarden {
    /// <summary>
    /// One board square: holds its cover, middle and bottom pieces, passes hits to them and to its
    /// neighbours, and turns a drag on it into a swap request.
    /// </summary>
    public class Square : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
        /// <summary>
        /// Distance between the centres of two neighbouring squares, in world units.
        /// </summary>
        public const float SIZE = 0.8f;

        public int row;
        public int col;

        public MiddleItem MiddleItem;
        public CoverItem CoverItem;
        public BottomItem BottomItem;

        private Vector2 dragDelta;

        /// <summary>
        /// Puts the piece into its layer; the piece that was there goes back to the pool unless it
        /// is destroying (its destroy releases it).
        /// </summary>
        public void AddItem(Item item) {
            if (item is CoverItem) {
                ReleaseOld(CoverItem, item);
                CoverItem = (CoverItem)item;
            } else if (item is MiddleItem) {
                ReleaseOld(MiddleItem, item);
                MiddleItem = (MiddleItem)item;
            } else if (item is BottomItem) {
                ReleaseOld(BottomItem, item);
                BottomItem = (BottomItem)item;
            }

            item.square = this;
            item.transform.SetParent(transform);
            item.transform.localPosition = Vector3.zero;
        }

        private void ReleaseOld(Item old, Item item) {
            if (old != null && old != item && !old.destroying) {
                old.Release();
            }
        }

        /// <summary>
        /// A cover takes the hit, else the middle piece and then the floor below; afterwards each
        /// neighbour's cover, else its middle piece, gets an outside hit. Destroying pieces are
        /// skipped.
        /// </summary>
        public void OnInternalCrash(CrashType type, Item crushItem = null, bool es = true) {
            if (CoverItem != null && !CoverItem.destroying) {
                CoverItem.OnInternalCrush(type, crushItem, es);
            } else {
                if (MiddleItem != null && !MiddleItem.destroying) {
                    MiddleItem.OnInternalCrush(type, crushItem, es);
                }
                if (BottomItem != null && !BottomItem.destroying) {
                    BottomItem.OnInternalCrush(type, crushItem, es);
                }
            }

            LevelManager manager = LevelManager.Instance;
            CrushNeighbour(manager.GetSquare(row - 1, col), type, crushItem);
            CrushNeighbour(manager.GetSquare(row + 1, col), type, crushItem);
            CrushNeighbour(manager.GetSquare(row, col - 1), type, crushItem);
            CrushNeighbour(manager.GetSquare(row, col + 1), type, crushItem);
        }

        private void CrushNeighbour(Square neighbour, CrashType type, Item crushItem) {
            if (neighbour == null) {
                return;
            }
            if (neighbour.CoverItem != null && !neighbour.CoverItem.destroying) {
                neighbour.CoverItem.OnExternalCrush(type, crushItem);
            } else if (neighbour.CoverItem == null && neighbour.MiddleItem != null && !neighbour.MiddleItem.destroying) {
                neighbour.MiddleItem.OnExternalCrush(type, crushItem);
            }
        }

        public Vector3 GetUpPos() {
            return transform.position + new Vector3(0, SIZE, 0);
        }

        public Vector3 GetBottomPos() {
            return transform.position + new Vector3(0, -SIZE, 0);
        }

        public Vector3 GetLeftPos() {
            return transform.position + new Vector3(-SIZE, 0, 0);
        }

        public Vector3 GetRightPos() {
            return transform.position + new Vector3(SIZE, 0, 0);
        }

        public void OnBeginDrag(PointerEventData eventData) {
            dragDelta = Vector2.zero;
        }

        public void OnDrag(PointerEventData eventData) {
            dragDelta += eventData.delta;
        }

        /// <summary>
        /// The longer axis of the drag picks the neighbour (screen y points up, row 0 is the top).
        /// </summary>
        public void OnEndDrag(PointerEventData eventData) {
            if (dragDelta == Vector2.zero) {
                return;
            }

            int toRow = row;
            int toCol = col;
            if (Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y)) {
                toCol += dragDelta.x > 0 ? 1 : -1;
            } else {
                toRow += dragDelta.y > 0 ? -1 : 1;
            }
            LevelManager.Instance.Swap(this, LevelManager.Instance.GetSquare(toRow, toCol));
        }
    }
}
