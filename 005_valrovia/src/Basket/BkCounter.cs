/*
 * Keeps a count that cannot go below zero, plus a tally of unknowns per column with a running
 * total weighted by each column's value. All state lives in the serializable Logic object, and the
 * component's methods just forward to it.
 */
using System;
using UnityEngine;

namespace VALROVIA.Basket
{
    public class BkCounter : MonoBehaviour
    {
        public Logic m_Logic = new Logic();

        [Serializable]
        public class Logic
        {
            /// <summary>
            /// Private and without SerializeField, so unlike m_ANbUnknownPerColumn it is not saved
            /// by Unity and starts at 0.
            /// </summary>
            private int m_Nb;
            private int m_TotalUnknown;
            /// <summary>
            /// Starts with ten columns, and any column index outside the array's length throws.
            /// </summary>
            public int[] m_ANbUnknownPerColumn = new int[10];

            public void Validate()
            {
                // Clamps only at zero: AddNb(-5) on a count of 3 leaves 0, not -2.
                m_Nb = (m_Nb < 0) ? 0 : m_Nb;
            }

            public int GetNb()
            {
                return m_Nb;
            }

            public void SetNb(int Nb)
            {
                m_Nb = Nb;
                Validate();
            }

            public void AddNb(int Nb)
            {
                m_Nb = m_Nb + Nb;
                Validate();
            }

            public int GetTotalUnknown()
            {
                return m_TotalUnknown;
            }

            public int GetNbUnknownInColumn(int i)
            {
                return m_ANbUnknownPerColumn[i];
            }

            public int[] GetNbUnknownPerColumn()
            {
                // Returns the live array, so a caller's writes change the counter's own tallies.
                return m_ANbUnknownPerColumn;
            }

            public void ClearNbUnknown()
            {
                m_TotalUnknown = 0;
                for (int i = 0; i < m_ANbUnknownPerColumn.Length; i++)
                {
                    m_ANbUnknownPerColumn[i] = 0;
                }
            }

            public void AddNbUnknown(int Nb, int _Column)
            {
                // Nb may be negative, and neither the total nor the column tally is clamped,
                // unlike m_Nb.
                m_TotalUnknown = m_TotalUnknown + Nb * BkMathFunc.GetValueOfColumn(_Column);
                m_ANbUnknownPerColumn[_Column] = m_ANbUnknownPerColumn[_Column] + Nb;
            }
        }

        public int GetNb()
        {
            return m_Logic.GetNb();
        }

        public void SetNb(int Nb)
        {
            m_Logic.SetNb(Nb);
        }

        public void AddNb(int Nb)
        {
            m_Logic.AddNb(Nb);
        }

        public int GetTotalUnknown()
        {
            return m_Logic.GetTotalUnknown();
        }

        public int GetNbUnknownInColumn(int i)
        {
            return m_Logic.GetNbUnknownInColumn(i);
        }

        public int[] GetNbUnknownPerColumn()
        {
            return m_Logic.GetNbUnknownPerColumn();
        }

        public void ClearNbUnknown()
        {
            m_Logic.ClearNbUnknown();
        }

        public void AddNbUnknown(int Nb, int _Column)
        {
            m_Logic.AddNbUnknown(Nb, _Column);
        }
    }
}
