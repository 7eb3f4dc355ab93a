/*
 * In its constructor, builds the timed sequence that runs when a deal with a nonzero cost
 * completes. It plays a cash register sound, then lifts every Zero-model item out of the
 * bottom-row trays and parents it to the matching substraction object, which flies to a start
 * position. Each lifted item is then replaced by a Positiv item placed on a ring under the minus
 * sign. The deal's substracted-items list is the shared state: it first gathers the lifted items
 * and is later refilled with their replacements. With no deal or a zero cost, the sequence stays
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Basket
{
    public class BkActionDealComplete : ActionBase
    {
        /// <summary>
        /// Collects the game object of each lifted item.
        /// </summary>
        List<GameObject> m_LToDestroy = new List<GameObject>();

        ActionSerie animationAction = new ActionSerie();

        List<BkItemBase> newItems = new List<BkItemBase>();

        public BkActionDealComplete(BkBasket2 basket)
        { 
            if(basket.m_DealSubstraction != null && basket.m_DealSubstraction.m_Cost != 0)
            {
                basket.m_DealSubstraction.m_SubstractedItems.Clear();
                animationAction.AddAction(new BkActionPlaySound("caisseEnregistreuse", 0.5f, 0.2f));
                ActionDelegate creatAction = new ActionDelegate();
                creatAction.StartActionEvent += () => { newItems.Clear(); };
                animationAction.AddAction(creatAction);
                ActionParallel actionParallel = new ActionParallel();
                for (int i = 0; i < basket.m_ACaisseSubstract.Length; i++)
                {
                    Transform obj = basket.m_ACaisseSubstract[i].transform;
                    Vector3 pos = basket.m_SubstractionBullStartingPos;
                    Vector3 scale = obj.transform.localScale;
                    scale.x = 0; scale.y = 0;
                    ActionMoveGameObject actionMove = new ActionMoveGameObject(obj.gameObject, VALROVIA.Core.Math.Ease.InBack, pos, 0.35f);
                    actionMove.m_AffectLocalPosition = true;
                    actionParallel.AddAction(actionMove);
                    // Only the first m_NbColumn substraction objects have a bottom tray to empty;
                    // any further ones just move.
                    if (i < BkLevel.Inst.m_TrayMgr.m_NbColumn)
                    {
                        BkTray tray = BkLevel.Inst.m_TrayMgr.GetTray(i, BkLevel.LineBottom);
                        int nbItem = tray.m_TrayItemMgr.CountNbItem();
                        List<bool> toDestroy = new List<bool>(nbItem);
                        // The first pass only marks and detaches Zero items, so the indices still
                        // match the tray while it is being scanned.
                        for (int j = 0; j < nbItem; j++)
                        {
                            BkItemBase item = tray.m_TrayItemMgr.GetItem(j);
                            if (item.m_ModelType == BkItemBase.ModelType.Zero)
                            {
                                // Parenting the item to the substraction object makes it travel
                                // with that object during the move.
                                item.transform.parent = obj;
                                m_LToDestroy.Add(item.gameObject);
                                basket.m_DealSubstraction.m_SubstractedItems.Add(item);
                                toDestroy.Add(true);
                                // Disables the item's behaviour so it stops acting on its own
                                // while it is carried.
                                item.enabled = false;
                            } else
                            {
                                toDestroy.Add(false);
                            }
                        }
                        // Removes from the end so each removal does not shift indices still to
                        // visit; with marks at 1 and 3, index 3 goes first and index 1 stays
                        // valid.
                        for (int j = nbItem - 1; j >= 0; j--)
                        {
                            if (toDestroy[j] == true)
                            {
                                BkItemBase item = tray.m_TrayItemMgr.GetItem(j);
                                tray.m_TrayItemMgr.RemoveItem(item);
                            }
                        }
                    }
                }
                animationAction.AddAction(actionParallel);

                ActionDelegate convertAction = new ActionDelegate();
                convertAction.StartActionEvent += () => {
                    List<BkItemBase> planetes = new List<BkItemBase>();

                    // Splits a full turn evenly among the lifted items; with 4 items delta is π/2,
                    // giving ring points (0.4,0), (0,0.4), (-0.4,0) and (0,-0.4).
                    float delta = (2f*Mathf.PI)/(basket.m_DealSubstraction.m_SubstractedItems.Count);

                    float x0 = 0f;
                    float y0 = 0f;

                    int z = 0;
                    foreach (BkItemBase item in basket.m_DealSubstraction.m_SubstractedItems)
                    {
                        // Depth grows by 0.1 per item, so each replacement sits at its own z.
                        Vector3 pos = new Vector3(x0 + Mathf.Cos(delta * z) * 0.4f, y0 + Mathf.Sin(delta * z) * 0.4f, 0.1f * (z+1));
                        Transform signNeg = basket.m_SignNegSubstract.transform;
                        BkItemBase item2 = basket.GetCurrentModel().CreateItem(signNeg.gameObject, pos, item.m_Column, BkItemBase.ModelType.Positiv);
                        item2.ActivatePhysic(false);
                        item2.SetIsInBasket(true);
                        Object.Destroy(item.gameObject);
                        planetes.Add(item2);
                        z++;
                    }
                    // Swaps the list contents for the new items so later readers of the deal see
                    // the converted items.
                    basket.m_DealSubstraction.m_SubstractedItems.Clear();
                    planetes.ForEach(newItem => { basket.m_DealSubstraction.m_SubstractedItems.Add(newItem); });
                    // Hides the minus child once the items have been converted to positives.
                    basket.m_SignNegSubstract.transform.Find("Minus").gameObject.SetActive(false);
                };
                animationAction.AddAction(convertAction);
            }
        }
        public override void StartAction()
        {
            animationAction.StartAction();
        }

        public override bool Update_LL()
        {
            return animationAction.Update_LL();
        }
    }
}
