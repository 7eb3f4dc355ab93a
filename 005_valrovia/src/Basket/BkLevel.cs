using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// The layout of one exercise under "Basket/Created/Level": a column per place value (ColN,
    /// the ones on the right) holding the trays of the top operand (Top), the bottom operand
    /// (Bottom) and the result (Chest), and the exchange circles between the result trays
    /// (TransfoN, between columns N and N+1).
    /// </summary>
    public class BkLevel
    {
        public const int LineTop = 0;
        public const int LineBottom = 1;
        public const int LineChest = 2;

        public static BkLevel Inst;

        public BkTrayMgr m_TrayMgr;
        public BkTransfoMgr m_TransfoMgr = new BkTransfoMgr();

        private int m_Operand1;
        private int m_Operand2;

        private static readonly Vector3 TraySize = new Vector3(2.6f, 1.8f, 0f);
        private static readonly float[] LineY = { 2.6f, 0.6f, -3.0f };

        public BkLevel(Transform _Parent, int _NbColumn, int _Operand1, int _Operand2, bool _IsAddition)
        {
            Inst = this;
            m_Operand1 = _Operand1;
            m_Operand2 = _Operand2;
            m_TrayMgr = new BkTrayMgr(_NbColumn, 3);
            int result = _IsAddition ? _Operand1 + _Operand2 : _Operand1 - _Operand2;
            for (int col = 0; col < _NbColumn; col++)
            {
                var column = new GameObject("Col" + col);
                column.transform.SetParent(_Parent, false);
                column.transform.localPosition = new Vector3(GetColumnX(col), 0f, 0f);
                m_TrayMgr.SetTray(col, LineTop, new BkTray("Top", column.transform, new Vector3(0f, LineY[LineTop], 0f), TraySize, col, LineTop));
                m_TrayMgr.SetTray(col, LineBottom, new BkTray("Bottom", column.transform, new Vector3(0f, LineY[LineBottom], 0f), TraySize, col, LineBottom));
                m_TrayMgr.SetTray(col, LineChest, new BkTrayChest("Chest", column.transform, new Vector3(0f, LineY[LineChest], 0f), TraySize, col, LineChest, result / BkMathFunc.GetValueOfColumn(col) % 10));
                if (col + 1 < _NbColumn)
                {
                    Vector3 pos = new Vector3((GetColumnX(col) + GetColumnX(col + 1)) * 0.5f, -1.2f, 0f);
                    m_TransfoMgr.m_LTransfo.Add(new BkTransfo2("Transfo" + col, _Parent, pos, 0.9f, col));
                }
            }
        }

        public float GetCollumnWidth() { return 3.0f; }

        private float GetColumnX(int _Column)
        {
            return ((m_TrayMgr.m_NbColumn - 1) * 0.5f - _Column) * GetCollumnWidth();
        }

        /// <summary>
        /// The exchanges expected above a column: 1 when the column's addition goes over nine (a
        /// carry), or when its subtraction needs ten more (a borrow); else 0.
        /// </summary>
        public int GetGoalTransfo(int _Column, bool _IsAddition)
        {
            int unit = BkMathFunc.GetValueOfColumn(_Column + 1);
            if (_IsAddition)
            {
                return (m_Operand1 % unit + m_Operand2 % unit >= unit) ? 1 : 0;
            }
            return (m_Operand1 % unit < m_Operand2 % unit) ? 1 : 0;
        }
    }
}
