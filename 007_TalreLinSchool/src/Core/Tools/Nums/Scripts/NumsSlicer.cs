using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Core.Tools.Nums.Scripts
{
    /// <summary>
    /// Cuts nooms: tells of each noom it creates and of each it is about to destroy.
    /// </summary>
    public class NumsSlicer : MonoBehaviour
    {
        public UnityEvent<Nums> m_EvtSlice = new UnityEvent<Nums>();

        public UnityEvent<Nums> m_EvtDestroy = new UnityEvent<Nums>();
    }
}
