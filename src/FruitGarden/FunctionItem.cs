/*
 * A counter piece that no crush removes: each hit, internal or external, raises life by one, and
 * passing maxLife wraps it back to 1. On the wrap, the generator variant sends up to three new
 * match pieces flying from itself onto randomly chosen match squares. The sprite shown is
 * itemSprites[life - 1].
 */
using PribeZa.Tween;
using System.Collections.Generic;
using UnityEngine;

namespace FruitGarden {
    public class FunctionItem : MiddleItem {
        private int genCnt = 3;

        public override bool OnInternalCrush(CrashType type, Item crushItem = null,bool es = true) {
            return OnExternalCrush(type, crushItem);
        }

        public override bool OnExternalCrush(CrashType type, Item crushItem = null) {
            int id = baseData.id;
            this.life = this.life + 1;
            // Example with maxLife 3: hits take life from 1 to 2, then 3, then 4, which triggers
            // generation and resets life to 1.
            if (this.life > maxLife) {

                if (id == (int) ItemType.GENERATOR_ITEM) {
                    List<Item> emptyItemList = new List<Item>();
                    // Up to genCnt (3) distinct random squares from match pieces are picked;
                    // each picked one leaves the list.
                    List<Item> itemList = LevelManager.Instance.GetAllItemByID((int)ItemType.MATCH, false);
                    for (int i = genCnt; i > 0 && itemList.Count > 0; i --) {                        
                        int index = UnityEngine.Random.Range(0, itemList.Count);
                        Square square = itemList[index].square;
                        itemList.RemoveAt(index);
                        // The new piece gets colour 5 and sits 20 sorting orders above its normal
                        // value until it lands.
                        Item newItem = ItemFactory.Instance.CreateItem(new BaseItemData((int)ItemType.MATCH, 5, 1));
                        newItem.SetOrder(20);

                        //--s锁屏
                        LevelManager.Instance.SetTweenFlag(true);
                        LevelManager.Instance.GameState = GameState.TWEENING;
                        
                        newItem.transform.position = transform.position;
                        BezierMove move = newItem.gameObject.AddComponent<BezierMove>();
                        // The tween flag is set at the start and on every move update, and cleared
                        // when the piece lands on its square after 0.65 s.
                        move.Set(this.transform.position, square.transform.position, 0.65f, MoveType.Point2Point, delegate {
                            //--e锁屏
                            square.AddItem(newItem);
                            newItem.ResetOrder();
                            UnityEngine.Object.Destroy(newItem.gameObject.GetComponent<BezierMove>(), 0);

                            LevelManager.Instance.SetTweenFlag(false);
                        });
                        move.SetUpdate(delegate {
                            LevelManager.Instance.SetTweenFlag(true);
                        });
                        move.Play();

                    }
                }
                this.life = 1;
            }
            Refresh();

            // Always false, since the piece never counts as destroyed.
            return false;
        }

        public override void Refresh() {
            base.Refresh();
            itemRender.sprite = itemSprites[life - 1];          
        }
    }
}
