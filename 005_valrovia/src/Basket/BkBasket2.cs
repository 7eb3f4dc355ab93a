using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VALROVIA.Basket
{
    /// <summary>
    /// The basket game: a written addition or subtraction laid out in place-value columns. The top
    /// operand's items lie in the Top trays, the bottom operand's in the Bottom trays (as negative
    /// items in a subtraction), and the child drags items of a column into that column's Chest to
    /// build the answer. Ten items of a column dropped in the circle above it become one item of
    /// the next column in its chest (a carry); one item of a column dropped in the circle below it
    /// becomes ten items of the lower column on its Top tray (a borrow). In a subtraction a top
    /// item dropped on a negative one cancels it, and once every negative is cancelled the deal is
    /// paid. Closing the basket checks the chests: right, the result is counted and the basket
    /// wins; wrong, each column is checked aloud and marked, and the basket opens again for the
    /// child to correct it.
    /// </summary>
    public class BkBasket2 : MonoBehaviour
    {
        public static BkBasket2 Inst;

        [Inject] public IInstantiator instantiator;

        /** The exercise */
        public int m_Operand1;
        public int m_Operand2;
        public bool m_IsAddition = true;
        public string m_ModelName = "PlaceValue";
        public bool m_Guided;
        public bool m_ErrorPossible = true;

        /** Subtraction */
        public GameObject m_SignNegSubstract;
        public GameObject[] m_ACaisseSubstract;
        public Vector3 m_SubstractionBullStartingPos;
        public BkDealSubstraction m_DealSubstraction;

        /** End */
        public BkCounter m_Counter;
        public List<GameObject> m_LTemporaryCard = new List<GameObject>();
        public Vector3 m_FinalCardDisparition;
        public GameObject m_SpriteOK;
        public GameObject m_SpriteNotOK;
        /// <summary>
        /// Told when the exercise is won.
        /// </summary>
        public System.Action m_OnWin;

        private static readonly string[] ColumnPrefix = { "U", "T", "H", "Th", "TTh" };

        private BkOption m_Option;
        private BkModelBase m_Model;
        private BkLevel m_Level;
        private ActionMgr m_ActionMgr = new ActionMgr();
        private bool m_IsOpen;
        private BkItemBase m_ItemInHand;
        private BkTrayBase m_HandSource;
        private BkItemBase m_FirstItem;
        private bool m_TutoTargetSet;
        private bool m_CountingTutoSet;
        private int[] m_NbItemNamed = new int[ColumnPrefix.Length];
        private Dictionary<int, GameObject> m_CardOnTransfo = new Dictionary<int, GameObject>();

        void Awake()
        {
            Inst = this;
        }

        void Start()
        {
            BkModelBk.Create();
            m_Option = BkOptionBk.CreateBkOption(m_ModelName, m_Guided, m_ErrorPossible);
            if (BkModelBk.GetModel(m_Option.m_ModelName) == null)
            {
                BkModelBk.AddModel(CreateModel(m_Option.m_ModelName));
            }
            m_Model = BkModelBk.GetModel(m_Option.m_ModelName);

            int nbColumn = Mathf.Max(1, Mathf.Max(m_Operand1, Mathf.Max(m_Operand2, GetResult())).ToString().Length);
            m_Level = new BkLevel(BkModelBk.m_CreatedLevelDir.transform, nbColumn, m_Operand1, m_Operand2, m_IsAddition);
            for (int col = 0; col < nbColumn; col++)
            {
                FillTray(m_Level.m_TrayMgr.GetTray(col, BkLevel.LineTop), GetDigit(m_Operand1, col), BkItemBase.ModelType.Positiv);
                FillTray(m_Level.m_TrayMgr.GetTray(col, BkLevel.LineBottom), GetDigit(m_Operand2, col), m_IsAddition ? BkItemBase.ModelType.Positiv : BkItemBase.ModelType.Negativ);
            }
            m_FirstItem = m_Level.m_TrayMgr.GetTray(0, BkLevel.LineTop).m_TrayItemMgr.Find(BkItemBase.ModelType.Positiv);

            if (!m_IsAddition)
            {
                m_DealSubstraction = new BkDealSubstraction { m_Cost = m_Operand2 };
                m_ACaisseSubstract = new GameObject[nbColumn];
                for (int col = 0; col < nbColumn; col++)
                {
                    m_ACaisseSubstract[col] = new GameObject("Caisse" + col);
                    m_ACaisseSubstract[col].transform.SetParent(BkModelBk.m_CreatedLevelDir.transform, false);
                    m_ACaisseSubstract[col].transform.localPosition = m_Level.m_TrayMgr.GetTray(col, BkLevel.LineBottom).m_GO.transform.position;
                }
                m_ActionMgr.Add(new BkActionShowSubtract(this));
            }
            m_IsOpen = true;
        }

        void Update()
        {
            m_ActionMgr.Update();
            // The tutorials register in their Start; the hand is then pointed at this exercise's first
            // item to move.
            if (!m_TutoTargetSet && BkTutoMgr.Instance != null && m_FirstItem != null)
            {
                BkTutoClicPosition tuto = BkTutoMgr.Instance.GetTuto<BkTutoClicPosition>();
                if (tuto != null)
                {
                    tuto.m_TargetToClic = m_FirstItem.transform;
                    m_TutoTargetSet = true;
                }
            }
            // Once every item is gathered, the counting hand goes over the chests to the lid.
            if (!m_CountingTutoSet && m_IsOpen && BkTutoMgr.Instance != null && IsAllGathered())
            {
                BkTutoClicListPosition_Counting counting = BkTutoMgr.Instance.m_TutoClicListPosition_Counting;
                counting.CleanTarget();
                for (int col = GetNbCollumn() - 1; col >= 0; col--)
                {
                    counting.SetTarget(m_Level.m_TrayMgr.GetTray(col, BkLevel.LineChest).m_GO.transform);
                }
                counting.SetTarget(GetComponentInChildren<BkButtonClose>().transform);
                m_CountingTutoSet = true;
            }
        }

        /// <summary>
        /// No item is left to move or to cancel on the operands' trays.
        /// </summary>
        private bool IsAllGathered()
        {
            for (int col = 0; col < GetNbCollumn(); col++)
            {
                foreach (int line in new[] { BkLevel.LineTop, BkLevel.LineBottom })
                {
                    BkTrayItemMgr items = m_Level.m_TrayMgr.GetTray(col, line).m_TrayItemMgr;
                    if (items.Find(BkItemBase.ModelType.Positiv) != null || items.Find(BkItemBase.ModelType.Negativ) != null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static BkModelBase CreateModel(string _Name)
        {
            switch (_Name)
            {
                case "Apple": return new ApModelApple();
                case "Bees": return new BeeModel();
                case "Candy": return new CandyModel();
                case "Coin": return new TsModelCoin();
                case "Fish": return new FishModel();
                case "FoodA": return new FoodAModel();
                case "FoodB": return new FoodBModel();
                case "FoodC": return new FoodCModel();
                case "Gold": return new GoldModel();
                case "Noom": return new NoomModel();
                case "Stone": return new StModelStone();
                default: return new PlaceValueModel();
            }
        }

        /** Questions */
        public BkModelBase GetCurrentModel() { return m_Model; }
        public BkCounter GetCurrentCounter() { return m_Counter; }
        public int GetNbCollumn() { return m_Level.m_TrayMgr.m_NbColumn; }
        public bool CurrentIsAddition() { return m_IsAddition; }
        public BkLevel GetLevel() { return m_Level; }
        public bool IsOpen() { return m_IsOpen; }
        public int GetResult() { return m_IsAddition ? m_Operand1 + m_Operand2 : m_Operand1 - m_Operand2; }
        public int GetDigit(int _Number, int _Column) { return _Number / BkMathFunc.GetValueOfColumn(_Column) % 10; }

        /// <summary>
        /// The items the child has put in the chest of a column.
        /// </summary>
        public int GetChestCount(int _Column)
        {
            return m_Level.m_TrayMgr.GetTray(_Column, BkLevel.LineChest).m_TrayItemMgr.CountNbItem(BkItemBase.ModelType.Positiv);
        }

        /// <summary>
        /// The lines in the order the operation is written: top operand, bottom operand, result.
        /// </summary>
        public List<int> GetLTrayOrderForWriting()
        {
            return new List<int> { BkLevel.LineTop, BkLevel.LineBottom, BkLevel.LineChest };
        }

        /** Items */
        private void FillTray(BkTray _Tray, int _Nb, BkItemBase.ModelType _Type)
        {
            for (int i = 0; i < _Nb; i++)
            {
                NewItem(_Tray, _Type);
            }
            m_ActionMgr.Add(new BkActionReorderTray(_Tray, _Tray.m_Column, m_Model));
        }

        /// <summary>
        /// A new item of the tray's column, named after its column (U1, T1, H1, ...); only positive
        /// items can be taken in hand.
        /// </summary>
        private BkItemBase NewItem(BkTray _Tray, BkItemBase.ModelType _Type)
        {
            int col = _Tray.m_Column;
            BkItemBase item = m_Model.CreateItem(_Tray.m_GO, Vector3.zero, col, _Type);
            item.gameObject.name = ColumnPrefix[col] + (++m_NbItemNamed[col]);
            if (_Type == BkItemBase.ModelType.Positiv)
            {
                item.m_DraggedStart += () => OnItemTaken(item);
                item.m_Dragged += () => OnItemMoved(item);
                item.m_DraggedEnd += () => OnItemReleased(item);
            }
            _Tray.m_TrayItemMgr.AddItem(item);
            return item;
        }

        private void OnItemTaken(BkItemBase _Item)
        {
            if (!m_IsOpen || m_ItemInHand != null)
            {
                return;
            }
            m_HandSource = m_Level.m_TransfoMgr.m_LTransfo.Find(t => t.m_LItem.Contains(_Item));
            if (m_HandSource != null)
            {
                ((BkTransfo2)m_HandSource).m_LItem.Remove(_Item);
            }
            else
            {
                BkTray tray = FindTrayOf(_Item);
                if (tray == null)
                {
                    return;
                }
                m_HandSource = tray;
                tray.m_TrayItemMgr.RemoveItem(_Item);
                if (tray.m_Line == BkLevel.LineChest)
                {
                    m_Counter.AddNbUnknown(-1, tray.m_Column);
                }
            }
            m_ItemInHand = _Item;
            _Item.m_IsInHand = true;
            if (BkTutoMgr.Instance != null)
            {
                BkTutoMgr.Instance.ResetAllTuto();
            }
        }

        private void OnItemMoved(BkItemBase _Item)
        {
            if (m_ItemInHand != _Item)
            {
                return;
            }
            Vector3 pos = _Item.GetMyTouchPosition();
            pos.z = -3f;
            _Item.SetPos(pos);
        }

        /// <summary>
        /// The item lands in the circle or the tray under it when the rules let it, else it goes
        /// back where it was taken.
        /// </summary>
        private void OnItemReleased(BkItemBase _Item)
        {
            if (m_ItemInHand != _Item)
            {
                return;
            }
            m_ItemInHand = null;
            _Item.m_IsInHand = false;
            Vector3 pos = _Item.GetPos();

            BkTransfo2 transfo = m_Level.m_TransfoMgr.FindTransfo(pos);
            if (transfo != null && DropInTransfo(_Item, transfo))
            {
                return;
            }
            BkTray tray = m_Level.m_TrayMgr.FindTrayAt(pos);
            if (tray != null && tray.m_Column == _Item.m_Column && DropInTray(_Item, tray, pos))
            {
                return;
            }
            if (m_HandSource is BkTransfo2 source)
            {
                PutInTransfo(_Item, source);
            }
            else
            {
                PutInTray(_Item, (BkTray)m_HandSource, pos);
            }
        }

        private BkTray FindTrayOf(BkItemBase _Item)
        {
            for (int col = 0; col < GetNbCollumn(); col++)
            {
                for (int line = 0; line < m_Level.m_TrayMgr.m_NbLine; line++)
                {
                    BkTray tray = m_Level.m_TrayMgr.GetTray(col, line);
                    for (int i = 0; i < tray.m_TrayItemMgr.CountNbItem(); i++)
                    {
                        if (tray.m_TrayItemMgr.GetItem(i) == _Item)
                        {
                            return tray;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// In a subtraction the bottom line only takes an item that cancels one of its negatives.
        /// </summary>
        private bool DropInTray(BkItemBase _Item, BkTray _Tray, Vector3 _HandPos)
        {
            if (!m_IsAddition && _Tray.m_Line == BkLevel.LineBottom)
            {
                BkItemBase negativ = _Tray.m_TrayItemMgr.Find(BkItemBase.ModelType.Negativ);
                if (negativ == null)
                {
                    return false;
                }
                Cancel(_Item, negativ, _Tray);
                return true;
            }
            PutInTray(_Item, _Tray, _HandPos);
            OnMoveDone();
            return true;
        }

        private void PutInTray(BkItemBase _Item, BkTray _Tray, Vector3 _HandPos)
        {
            _Item.transform.SetParent(_Tray.m_GO.transform, true);
            _Tray.m_TrayItemMgr.AddItem(_Item);
            if (_Tray.m_Line == BkLevel.LineChest)
            {
                m_Counter.AddNbUnknown(1, _Tray.m_Column);
            }
            ActionSerie settle = new ActionSerie();
            settle.AddAction(new BkActionHandMoveAfterRelease(_Item, _HandPos, new List<BkTray> { _Tray }));
            settle.AddAction(new BkActionReorderTray(_Tray, _Tray.m_Column, m_Model));
            m_ActionMgr.Add(settle);
        }

        private void PutInTransfo(BkItemBase _Item, BkTransfo2 _Transfo)
        {
            _Item.transform.SetParent(_Transfo.m_GO.transform, true);
            _Transfo.m_LItem.Add(_Item);
            m_ActionMgr.Add(new ActionReorderTransfo(_Transfo));
        }

        /// <summary>
        /// A top item and a negative one make zero: the negative shows cancelled and the top item
        /// is spent. When no negative is left, the deal is paid.
        /// </summary>
        private void Cancel(BkItemBase _Item, BkItemBase _Negativ, BkTray _Tray)
        {
            BkItemBase zero = _Negativ.CopyToZero(m_Model);
            zero.gameObject.name = _Negativ.gameObject.name;
            _Tray.m_TrayItemMgr.RemoveItem(_Negativ);
            _Tray.m_TrayItemMgr.AddItem(zero);
            Destroy(_Negativ.gameObject);
            Destroy(_Item.gameObject);
            OnMoveDone();
            for (int col = 0; col < GetNbCollumn(); col++)
            {
                if (m_Level.m_TrayMgr.GetTray(col, BkLevel.LineBottom).m_TrayItemMgr.Find(BkItemBase.ModelType.Negativ) != null)
                {
                    return;
                }
            }
            m_ActionMgr.Add(new BkActionDealComplete(this));
        }

        /// <summary>
        /// An addition's circle takes items of its low column and changes ten of them into a carry;
        /// a subtraction's circle takes an item of its high column and changes it into ten.
        /// </summary>
        private bool DropInTransfo(BkItemBase _Item, BkTransfo2 _Transfo)
        {
            if (m_IsAddition)
            {
                if (_Item.m_Column != _Transfo.m_ColumnPowerLow)
                {
                    return false;
                }
                PutInTransfo(_Item, _Transfo);
                if (_Transfo.m_LItem.Count >= 10)
                {
                    ActionSerie carry = new ActionSerie();
                    carry.AddAction(new ActionWait(0.5f));
                    carry.AddAction(() => Carry(_Transfo));
                    m_ActionMgr.Add(carry);
                }
                OnMoveDone();
                return true;
            }
            if (_Item.m_Column != _Transfo.m_ColumnPowerHigh)
            {
                return false;
            }
            Borrow(_Item, _Transfo);
            OnMoveDone();
            return true;
        }

        private void Carry(BkTransfo2 _Transfo)
        {
            if (_Transfo.m_LItem.Count < 10)
            {
                return;
            }
            for (int i = 0; i < 10; i++)
            {
                Destroy(_Transfo.m_LItem[0].gameObject);
                _Transfo.m_LItem.RemoveAt(0);
            }
            _Transfo.m_NbExchange++;
            BkTray chest = m_Level.m_TrayMgr.GetTray(_Transfo.m_ColumnPowerHigh, BkLevel.LineChest);
            BkItemBase item = NewItem(chest, BkItemBase.ModelType.Positiv);
            chest.m_TrayItemMgr.RemoveItem(item);
            item.SetPos(_Transfo.GetPos() + new Vector3(0f, 0f, -1f));
            PutInTray(item, chest, _Transfo.GetPos());
            if (GetCardOnTransfo(_Transfo.m_ColumnPowerLow) == null)
            {
                CreateCardOnTransfoForAddition(_Transfo, 1);
            }
            ShowSpriteValidationOnTransfo(_Transfo.m_ColumnPowerLow, _Transfo.m_NbExchange <= m_Level.GetGoalTransfo(_Transfo.m_ColumnPowerLow, true));
        }

        private void Borrow(BkItemBase _Item, BkTransfo2 _Transfo)
        {
            Destroy(_Item.gameObject);
            _Transfo.m_NbExchange++;
            m_Level.m_TrayMgr.GetTray(_Transfo.m_ColumnPowerHigh, BkLevel.LineTop).m_CarryHasBeenUsed = true;
            BkTray low = m_Level.m_TrayMgr.GetTray(_Transfo.m_ColumnPowerLow, BkLevel.LineTop);
            low.m_CarryHasAddedTen = true;
            for (int i = 0; i < 10; i++)
            {
                NewItem(low, BkItemBase.ModelType.Positiv).SetPos(_Transfo.GetPos() + new Vector3(0f, 0f, -1f));
            }
            m_ActionMgr.Add(new BkActionReorderTray(low, low.m_Column, m_Model));
            ShowSpriteValidationOnTransfo(_Transfo.m_ColumnPowerLow, _Transfo.m_NbExchange <= m_Level.GetGoalTransfo(_Transfo.m_ColumnPowerLow, false));
        }

        /// <summary>
        /// The child has moved something: the hand need not show the first move again.
        /// </summary>
        private void OnMoveDone()
        {
            if (BkTutoMgr.Instance != null)
            {
                BkTutoClicPosition tuto = BkTutoMgr.Instance.GetTuto<BkTutoClicPosition>();
                if (tuto != null)
                {
                    tuto.SetUnderstood(true);
                }
            }
        }

        /** End */

        /// <summary>
        /// Closing hands the answer in. Right: the chests' numbers are counted into the counter
        /// and the basket wins. Wrong: when errors are accepted each column is said and marked,
        /// else the basket only shows it is wrong; either way it opens again for a correction.
        /// </summary>
        public void Close()
        {
            if (!m_IsOpen)
            {
                return;
            }
            m_IsOpen = false;
            m_SpriteOK.SetActive(false);
            m_SpriteNotOK.SetActive(false);
            bool right = true;
            for (int col = 0; col < GetNbCollumn(); col++)
            {
                BkTrayChest chest = (BkTrayChest)m_Level.m_TrayMgr.GetTray(col, BkLevel.LineChest);
                chest.HideValidation();
                right &= GetChestCount(col) == chest.GetGoalValue();
            }

            ActionSerie end = new ActionSerie();
            if (right)
            {
                for (int col = 0; col < GetNbCollumn(); col++)
                {
                    GameObject card = BkCardMgr.Inst.CreateWhiteCard(GetChestCount(col), m_Model.GetColor(), true);
                    card.name = "Card" + col;
                    card.transform.position = m_Level.m_TrayMgr.GetTray(col, BkLevel.LineChest).GetPos() + new Vector3(0f, 0f, -2f);
                    m_LTemporaryCard.Add(card);
                }
                end.AddAction(BkActionFinal.CreateFinalAction(this));
                end.AddAction(new BkActionFinal2(this, Win));
            }
            else if (m_Option.m_AcceptError)
            {
                end.AddAction(new BkActionFinalError(this));
                end.AddAction(() => m_IsOpen = true);
            }
            else
            {
                ShowSpriteNotOKOnBasket();
                m_IsOpen = true;
            }
            m_ActionMgr.Add(end);
        }

        private void Win()
        {
            Debug.Log("Basket: " + m_Operand1 + (m_IsAddition ? " + " : " - ") + m_Operand2 + " = " + GetResult() + " won");
            if (m_OnWin != null)
            {
                m_OnWin();
            }
        }

        public void ShowSpriteOKOnBasket()
        {
            m_SpriteNotOK.SetActive(false);
            m_SpriteOK.SetActive(true);
            m_SpriteOK.GetComponent<BkAutoBounce>().StartBounce();
        }

        public void ShowSpriteNotOKOnBasket()
        {
            m_SpriteOK.SetActive(false);
            m_SpriteNotOK.SetActive(true);
            m_SpriteNotOK.GetComponent<BkAutoBounce>().StartNoNo();
        }

        /// <summary>
        /// Marks a column right or wrong by its chest.
        /// </summary>
        public void ShowSpriteValidationOnCollumn(int _Column)
        {
            BkTrayChest chest = (BkTrayChest)m_Level.m_TrayMgr.GetTray(_Column, BkLevel.LineChest);
            chest.ShowValidation(GetChestCount(_Column) == chest.GetGoalValue());
        }

        public void ShowSpriteValidationOnTransfo(int _Column, bool _Right)
        {
            BkTransfo2 transfo = m_Level.m_TransfoMgr.GetTransfoSup(_Column);
            if (transfo != null)
            {
                transfo.ShowValidation(_Right);
            }
        }

        /// <summary>
        /// The card of the carry written above a column, or null.
        /// </summary>
        public GameObject GetCardOnTransfo(int _Column)
        {
            GameObject card;
            return m_CardOnTransfo.TryGetValue(_Column, out card) ? card : null;
        }

        /// <summary>
        /// Writes the carry on a card above the circle, as it is written above the next column.
        /// </summary>
        public void CreateCardOnTransfoForAddition(BkTransfo2 _Transfo, int _Value)
        {
            GameObject card = BkCardMgr.Inst.CreateWhiteCard(_Value, m_Model.GetColor(), false);
            card.name = "Card";
            card.transform.SetParent(_Transfo.m_GO.transform, false);
            card.transform.localPosition = new Vector3(0f, _Transfo.m_RadiusInt + 0.4f, -1f);
            m_CardOnTransfo[_Transfo.m_ColumnPowerLow] = card;
        }
    }
}
