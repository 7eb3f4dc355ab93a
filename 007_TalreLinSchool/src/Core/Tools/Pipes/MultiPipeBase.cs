using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Pipes
{
    /// <summary>
    /// A row of valuable pipes sharing their caps: the total value of what they made that is still
    /// in the scene stays within the max value, and one output within the max at once (0: no cap).
    /// </summary>
    public class MultiPipeBase : MonoBehaviour
    {
        public List<PipeVlb> PipeList = new List<PipeVlb>();

        [SerializeField]
        private float m_Spacing = 2f;

        private int m_MaxValue;
        private int m_MaxAtOnce;
        private readonly List<KeyValuePair<GameObject, int>> m_Made = new List<KeyValuePair<GameObject, int>>();

        /// <summary>
        /// Keeps the pipes named, in the order given, side by side; the others are hidden.
        /// </summary>
        public static void ConfigureMPipe(MultiPipeBase _mPipe, List<string> _pipeNames)
        {
            int shown = 0;
            foreach (string pipeName in _pipeNames)
            {
                PipeVlb pipe = _mPipe.PipeList.Find(p => p.name == pipeName);
                pipe.transform.localPosition = new Vector3(shown++ * _mPipe.m_Spacing, 0f, 0f);
            }
            foreach (PipeVlb pipe in _mPipe.PipeList)
            {
                pipe.gameObject.SetActive(_pipeNames.Contains(pipe.name));
            }
        }

        public void SetMaxValue(int _max)
        {
            m_MaxValue = _max;
        }

        public void SetMaxAtOnceValue(int _max)
        {
            m_MaxAtOnce = _max;
        }

        /// <summary>
        /// Whether what the pipes make may be exploded into its parts.
        /// </summary>
        public bool AllowExplode { get; private set; }

        public void SetAllowExplode(bool _allow)
        {
            AllowExplode = _allow;
        }

        public void ClearPipes()
        {
            foreach (PipeVlb pipe in PipeList)
            {
                Destroy(pipe.gameObject);
            }
            PipeList.Clear();
        }

        public void AddPipe(PipeVlb _pipe)
        {
            _pipe.transform.SetParent(transform, false);
            _pipe.transform.localPosition = new Vector3(PipeList.Count * m_Spacing, 0f, 0f);
            PipeList.Add(_pipe);
        }

        /// <summary>
        /// Shows the pipe after the one shown, in turn, in its place (a dispenser showing one pipe
        /// at a time).
        /// </summary>
        public void NextPipe()
        {
            int shown = PipeList.FindIndex(p => p.gameObject.activeSelf);
            int next = (shown + 1) % PipeList.Count;
            PipeList[next].transform.localPosition = PipeList[Mathf.Max(shown, 0)].transform.localPosition;
            for (int i = 0; i < PipeList.Count; i++)
            {
                PipeList[i].gameObject.SetActive(i == next);
            }
        }

        public bool CanMake(int _value)
        {
            if (m_MaxAtOnce > 0 && _value > m_MaxAtOnce)
            {
                return false;
            }
            m_Made.RemoveAll(made => made.Key == null);
            int total = 0;
            m_Made.ForEach(made => total += made.Value);
            return m_MaxValue <= 0 || total + _value <= m_MaxValue;
        }

        public void OnMade(GameObject _made, int _value)
        {
            m_Made.Add(new KeyValuePair<GameObject, int>(_made, _value));
        }
    }
}
