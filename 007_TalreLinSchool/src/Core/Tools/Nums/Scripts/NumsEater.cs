using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Core.Tools.Nums.Scripts
{
    /// <summary>
    /// A noom that eats others: tells of each noom just before it is eaten.
    /// </summary>
    public class NumsEater : MonoBehaviour
    {
        public UnityEvent<Nums> m_EvtBeforeEating = new UnityEvent<Nums>();
    }
}
