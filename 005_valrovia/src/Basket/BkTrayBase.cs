using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// A place items are laid in (a tray or a transfo): its object in the level and the inner box
    /// items settle in, half-size around its centre.
    /// </summary>
    public abstract class BkTrayBase
    {
        public GameObject m_GO;
        protected Vector3 m_InternHalfSize;

        public Vector3 GetPos() { return m_GO.transform.position; }
        public Vector3 GetLocalPos() { return m_GO.transform.localPosition; }
        public Vector3 GetGlobalInternMin() { return GetPos() - m_InternHalfSize; }
        public Vector3 GetGlobalInternMax() { return GetPos() + m_InternHalfSize; }

        /// <summary>
        /// Whether a dropped item at this world point lands here.
        /// </summary>
        public abstract bool Contains(Vector3 _WorldPos);

        /// <summary>
        /// Shows the green or the red mark of this place, hiding the other.
        /// </summary>
        public void ShowValidation(bool _Right)
        {
            m_GO.transform.Find("Right").gameObject.SetActive(_Right);
            m_GO.transform.Find("Wrong").gameObject.SetActive(!_Right);
        }

        public void HideValidation()
        {
            m_GO.transform.Find("Right").gameObject.SetActive(false);
            m_GO.transform.Find("Wrong").gameObject.SetActive(false);
        }

        /// <summary>
        /// Makes the object under the parent, with its two hidden marks.
        /// </summary>
        protected void CreateGO(string _Name, Transform _Parent, Vector3 _LocalPos)
        {
            m_GO = new GameObject(_Name);
            m_GO.transform.SetParent(_Parent, false);
            m_GO.transform.localPosition = _LocalPos;
            foreach (string mark in new[] { "Right", "Wrong" })
            {
                var sprite = new GameObject(mark).AddComponent<SpriteRenderer>();
                sprite.color = mark == "Right" ? Color.green : Color.red;
                sprite.transform.SetParent(m_GO.transform, false);
                sprite.transform.localPosition = new Vector3(m_InternHalfSize.x, m_InternHalfSize.y, -2f);
                sprite.gameObject.SetActive(false);
            }
        }
    }
}
