/*
 * Holds the number a card was built to show.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
    public class BkCard : MonoBehaviour
    {
        public int m_Value;
    }
}
