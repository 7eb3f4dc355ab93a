using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Core.Tools.Nums.Scripts
{
    /// <summary>
    /// Cuts nooms: a swipe that starts off every noom and crosses one cuts it at the height it crosses, into a
    /// bottom and a top noom. Tells of each noom it creates and of each it is about to destroy.
    /// </summary>
    public class NumsSlicer : MonoBehaviour
    {
        public UnityEvent<Nums> m_EvtSlice = new UnityEvent<Nums>();

        public UnityEvent<Nums> m_EvtDestroy = new UnityEvent<Nums>();

        bool m_Swiping;
        Vector3 m_SwipeStart;

        void Update()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            Vector3 pos = cam.ScreenToWorldPoint(Input.mousePosition);
            pos.z = 0f;
            if (Input.GetMouseButtonDown(0))
            {
                // A press on a noom is a drag of that noom, not a swipe.
                m_Swiping = !Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 10000f)
                    || hit.collider.GetComponentInParent<Nums>() == null;
                m_SwipeStart = pos;
            }
            else if (Input.GetMouseButtonUp(0) && m_Swiping)
            {
                m_Swiping = false;
                foreach (Nums noom in FindObjectsOfType<Nums>())
                {
                    if (noom.transform.parent == null)
                    {
                        TryCut(noom, m_SwipeStart, pos);
                    }
                }
            }
        }

        /// <summary>
        /// The swipe must cross the noom from side to side; the cut is at the whole unit nearest the crossing.
        /// </summary>
        void TryCut(Nums _noom, Vector3 _from, Vector3 _to)
        {
            Bounds bounds = _noom.GetComponent<Collider>().bounds;
            if (Mathf.Min(_from.x, _to.x) > bounds.min.x || Mathf.Max(_from.x, _to.x) < bounds.max.x)
            {
                return;
            }
            float t = (_noom.transform.position.x - _from.x) / (_to.x - _from.x);
            float y = Mathf.Lerp(_from.y, _to.y, t) - _noom.transform.position.y;
            int cut = Mathf.RoundToInt(y);
            if (cut < 1 || cut >= _noom.IntValue)
            {
                return;
            }
            m_EvtDestroy.Invoke(_noom);
            Nums bottom = Instantiate(_noom);
            bottom.SetValue(cut);
            Nums top = Instantiate(_noom);
            top.SetValue(_noom.Value - cut);
            top.transform.position = _noom.transform.position + new Vector3(0f, cut, 0f);
            Destroy(_noom.gameObject);
            m_EvtSlice.Invoke(bottom);
            m_EvtSlice.Invoke(top);
        }
    }
}
