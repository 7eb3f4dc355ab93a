using System.Collections;
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox.Views
{
    /// <summary>
    /// Shows one chart at a time; the arrows go to the next or previous one, round the ends.
    /// </summary>
    public class StatViewSelector : MonoBehaviour
    {
        [SerializeField] StatView[] m_Views;
        int m_Current;

        /// <summary>
        /// Shows every chart for a frame, drawn afresh (so each has started), then the first chart alone.
        /// </summary>
        public IEnumerator ResetAllViewsCoroutine()
        {
            foreach (StatView view in m_Views)
            {
                view.gameObject.SetActive(true);
                view.Refresh();
            }
            yield return null;
            Show(0);
        }

        public void Next()
        {
            Show((m_Current + 1) % m_Views.Length);
        }

        public void Previous()
        {
            Show((m_Current + m_Views.Length - 1) % m_Views.Length);
        }

        private void Show(int idx)
        {
            m_Current = idx;
            for (int i = 0; i < m_Views.Length; i++)
            {
                m_Views[i].gameObject.SetActive(i == idx);
            }
        }
    }
}
