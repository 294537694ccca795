/*
 * A rainbow piece that clears pieces by colour when crushed and forms combos when swapped.
 * OnInternalCrush runs the base life decrement and, if that counts the hit, asks LevelManager for
 * a same-colour elimination from its own square. SwitchWithItem picks a combo by the partner's
 * kind and plays it through EffectManager; the effect callback then converts or crashes the
 * affected squares. CheckSwitchWithItem answers in advance whether a partner has a combo. Only a
 * rainbow whose kinds is 0 reacts to a swap.
 */
using PribeZa.Tween;
using System.Collections.Generic;
using UnityEngine;
using PribeZa.UI;
//多彩消除
namespace FruitGarden {
    public class ColorfulItem : MiddleItem {

        public override bool OnInternalCrush(CrashType type, Item crushItem = null,bool es = true) {
            // es is not forwarded to the base, which therefore uses its default of true; es goes
            // to SpecialEliminate instead.
            bool ret = base.OnInternalCrush(type, crushItem);

            if (ret) {
                Square target = null;
                // With no crushing item, the elimination gets a null target square.
                if (crushItem != null) {
                    target = crushItem.square;
                }

                LevelManager.Instance.SpecialEliminate(this.square, EliminateType.SAME_COLOR, target,es);
            }
    
            return ret;
        }

        /*
        * 与其他Item交换
        */ 
        public virtual void SwitchWithItem(MiddleItem item) {
            // A null partner, or a rainbow whose kinds is not 0, does nothing.
            if (item == null) {
                return;
            }

            //与item交换
            if (kinds == 0) {
                //消除其他六色中的其中一个颜色（魔法棒与想要消除相应颜色块）
                if (item is MatchItem) {
                    MatchItem match = item as MatchItem;
                    // Stripe or rocket partner: each plain square of that colour becomes a stripe
                    // or a rocket, then the whole list is crashed in turn.
                    if (match.kinds == (int)SpecialItemType.STRIPE ||
                        match.kinds == (int)SpecialItemType.ROCKET) {

                        // The list is taken before the effect plays, so the callback rechecks each
                        // square in case its piece changed or started destroying meanwhile.
                        List<Square> squarelist = LevelManager.Instance.GetSquareByColor(match.color);

                        //播放动画
                        this.square.OnInternalCrash(CrashType.COLORFUL);
                        EffectManager.Instance.PlayColorfulEffect(this.square, squarelist, delegate {

                            foreach (Square sqr in squarelist) {
                                // Only plain match and shadow pieces are converted; other pieces
                                // on those squares stay as they are but remain in the crash list.
                                if (sqr != null && sqr.MiddleItem != null && !sqr.MiddleItem.destroying && (sqr.MiddleItem.baseData.id == (int)ItemType.MATCH || sqr.MiddleItem.baseData.id == (int)ItemType.SHADOW)) {

                                    // Range(0, 2) returns 0 or 1 because the int upper bound is
                                    // exclusive, so each square has an even chance of a stripe or
                                    // a rocket.
                                    int randRocket = UnityEngine.Random.Range(0, 2);
                                    Item newItem = null;
                                    if (randRocket == 0) {
                                        newItem = ItemFactory.Instance.CreateItem(new BaseItemData((int)ItemType.STRIPE, match.color, 1));
                                    } else {
                                        newItem = ItemFactory.Instance.CreateItem(new BaseItemData((int)ItemType.ROCKET, match.color, 1));
                                    }
                                    sqr.AddItem(newItem);
                                    newItem.PlayAnimation("ChangeToStripe");
                                }
                            }


                            // The whole list, converted or not, goes to ShunXuInternalCrashItem
                            // with 0.2 and false, where the kind-3 branch passes 0.25 and true.
                            LevelManager.Instance.ShunXuInternalCrashItem(squarelist, 0.2f,false);

                        });

                    } else if (match.kinds == 3) {
                        // Kind 3 partner: same flow, but each eligible square becomes a sudoku
                        // piece of the partner's colour.
                        List<Square> squarelist = LevelManager.Instance.GetSquareByColor(match.color);

                        //播放动画d
                        this.square.OnInternalCrash(CrashType.COLORFUL);
                        EffectManager.Instance.PlayColorfulEffect(this.square, squarelist, delegate {

                            foreach (Square sqr in squarelist) {
                                if (sqr != null && sqr.MiddleItem != null && !sqr.MiddleItem.destroying && (sqr.MiddleItem.baseData.id == (int)ItemType.MATCH || sqr.MiddleItem.baseData.id == (int)ItemType.SHADOW)) {
                                    Item sudokuItem = ItemFactory.Instance.CreateItem(new BaseItemData((int)ItemType.SUDOKU, match.color, 1));
                                    sqr.AddItem(sudokuItem);
                                    sudokuItem.PlayAnimation("ChangeToSudoku");
                                }
                            }


                            LevelManager.Instance.ShunXuInternalCrashItem(squarelist, 0.25f,true);

                        });

                    } else if (match.kinds == (int)SpecialItemType.NONE || match.baseData.id == (int)ItemType.VIRUS || match.baseData.id == (int)ItemType.SHADOW || match.baseData.id == (int)ItemType.CAKE) {

                        // Plain match, virus, shadow or cake partner: only the rainbow's own
                        // square is crashed, with the partner passed along.
                        this.square.OnInternalCrash(CrashType.COLORFUL, match);//消除颜色一样的物体

                    }
                } else if (item is ColorfulItem) {
                    ColorfulItem color = item as ColorfulItem;
                    //与多彩交 消除整个屏幕
                    if (color.kinds == 0) {
                        // Both rainbows are destroyed without es before the effect starts, and the
                        // tween flag stays set until the effect callback clears it.
                        this.Destroy(false);
                        item.Destroy(false);


                        //--s锁屏
                        LevelManager.Instance.SetTweenFlag(true);

                        Quaternion rotateAngle = Quaternion.identity;
                        var screenCenterPos = this.transform.position;
                        // The effect is centred between the two pieces and turned to their line.
                        // In the same column, e.g. y 1 and 3, the centre is y 2 with a 90° turn.
                        // In the same row, the centre is the x midpoint with no turn. Otherwise
                        // the effect sits on this piece, unrotated.
                        if (square.col == item.square.col) {
                            screenCenterPos = new Vector3(this.transform.position.x, (this.transform.position.y + item.transform.position.y) / 2, this.transform.position.z);
                            rotateAngle = Quaternion.Euler(0, 0, 90);
                        } else if (square.row == item.square.row) {
                            screenCenterPos = new Vector3((this.transform.position.x + item.transform.position.x) / 2, this.transform.position.y, this.transform.position.z);
                            rotateAngle = Quaternion.Euler(0, 0, 0);
                        }

                        // After the 2-second effect, every square gets a colourful crash, the
                        // camera shake message is sent, and the tween flag is cleared.
                        EffectManager.Instance.PlayDestroyAllEffect(screenCenterPos, rotateAngle, 2.0f, delegate {

                            List<Square> squarelist = LevelManager.Instance.GetAllSquares();
                            foreach (Square sqr in squarelist) {
                                sqr.OnInternalCrash(CrashType.COLORFUL);
                            }

                            //摇镜头
                            AppFacade.Instance.SendMessageCommand("CAMERA_SHAKE");

                            //开屏--e
                            LevelManager.Instance.SetTweenFlag(false);
                        });

                    }
                }

            }
            
        }


        /*
        * 与其他Item交换
        */ 
        public virtual bool CheckSwitchWithItem(MiddleItem item) {
            // Its cases mirror SwitchWithItem's branches one for one, so true means SwitchWithItem
            // has a combo for this partner; a null partner, a rainbow whose kinds is not 0, or any
            // other piece gives false.
            if (item == null) {
                return false;
            }
            //多彩与其他能消除的元素--多彩是save

            if (kinds == 0) {
                if (item is MatchItem) {
                    MatchItem match = item as MatchItem;
                    if (match.kinds == (int)SpecialItemType.STRIPE) {                        
                        return true;
                    } else if (match.kinds == (int)SpecialItemType.ROCKET) {                      
                        return true;
                    } else if (match.kinds == 3) {
                        return true;
                    } else if (match.kinds == (int)SpecialItemType.NONE || match.baseData.id == (int)ItemType.VIRUS || match.baseData.id == (int)ItemType.SHADOW || match.baseData.id == (int)ItemType.CAKE) {
                        return true;
                    }
                } else if (item is ColorfulItem) {
                    ColorfulItem color = item as ColorfulItem;
                    if (color.kinds == 0) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
