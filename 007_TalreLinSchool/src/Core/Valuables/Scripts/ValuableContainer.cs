using UnityEngine;

namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// A box of counting objects: once allowed to fill, SetValue shows that many copies of its prefab (at most max),
    /// in rows inside its collider.
    /// </summary>
    public class ValuableContainer : MonoBehaviour
    {
        public bool m_AllowFill;

        private GameObject m_ToCreate;

        public void SetToCreatePrefab(GameObject _prefab)
        {
            m_ToCreate = _prefab;
        }

        public void SetValue(float _value, float _max)
        {
            if (!m_AllowFill || m_ToCreate == null)
            {
                return;
            }
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
            int count = Mathf.RoundToInt(Mathf.Min(_value, _max));
            int columns = Mathf.Max(1, Mathf.CeilToInt(Mathf.Sqrt(count)));
            Vector3 size = GetComponent<BoxCollider>().size;
            for (int i = 0; i < count; i++)
            {
                GameObject item = Instantiate(m_ToCreate, transform);
                item.name = m_ToCreate.name;
                item.transform.localPosition = new Vector3(((i % columns) + 0.5f) / columns - 0.5f, 0.5f - ((i / columns) + 0.5f) / columns, 0) * Mathf.Min(size.x, size.y);
            }
        }
    }
}
