using System.Collections.Generic;

namespace VALROVIA.Basket
{
    /// <summary>
    /// Spoken help of the basket: the whole operation, or the operation of one column. Each
    /// returns the sentence id, or -1 when nothing is said.
    /// </summary>
    public static class BkBasketFunc
    {
        /// <summary>
        /// "47 PLUS 35 EQUALS 82".
        /// </summary>
        public static int SayCompleteOperation(BkBasket2 _Bask, NbrSoundMgr.Option _Option)
        {
            var words = new List<string> {
                _Bask.m_Operand1.ToString(),
                _Bask.CurrentIsAddition() ? "PLUS" : "MINUS",
                _Bask.m_Operand2.ToString(),
                "EQUALS",
                _Bask.GetResult().ToString() };
            return NbrSoundMgr.PlayNumberSentence(words, _Option);
        }

        /// <summary>
        /// The digits of one column in the lines' writing order, with the carry or borrow taken
        /// into it when there is one and, if asked, the digit found in the chest: "7 PLUS 5 EQUALS
        /// 2". A column with nothing in it says nothing.
        /// </summary>
        public static int SayColumnOperation(BkBasket2 _Bask, int _Column, List<int> _LTrayOrder, int _Carry, bool _SayResult)
        {
            int top = _Bask.GetDigit(_Bask.m_Operand1, _Column);
            int bottom = _Bask.GetDigit(_Bask.m_Operand2, _Column);
            if (top == 0 && bottom == 0 && _Bask.GetChestCount(_Column) == 0)
            {
                return -1;
            }
            var words = new List<string>();
            foreach (int line in _LTrayOrder)
            {
                if (line == BkLevel.LineTop)
                {
                    words.Add(top.ToString());
                }
                else if (line == BkLevel.LineBottom)
                {
                    words.Add(_Bask.CurrentIsAddition() ? "PLUS" : "MINUS");
                    words.Add(bottom.ToString());
                    if (_Carry > 0)
                    {
                        words.Add(_Bask.CurrentIsAddition() ? "PLUS" : "MINUS");
                        words.Add(_Carry.ToString());
                    }
                }
                else if (_SayResult)
                {
                    words.Add("EQUALS");
                    words.Add(_Bask.GetChestCount(_Column).ToString());
                }
            }
            return NbrSoundMgr.PlayNumberSentence(words, NbrSoundMgr.Option.None);
        }
    }
}
