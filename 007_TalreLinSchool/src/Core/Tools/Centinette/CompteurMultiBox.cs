/*
 * Shows, every frame, the total value of the hundred boxes it holds, whether they were set in the
 * inspector or added through AddNumbox.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.NumBox;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.Centinette
{
    /// <summary>
    /// The counter shared by chained hundred boxes: shows the sum of their values.
    /// </summary>
    public class CompteurMultiBox : MonoBehaviour
    {
        [SerializeField]
        private List<NumBox100> m_LNumbox = new List<NumBox100>();

        [SerializeField]
        private Text m_Text;

        public void AddNumbox(NumBox100 _box)
        {
            // There is no duplicate check, so a box added twice is counted twice.
            m_LNumbox.Add(_box);
        }

        public int GetValue()
        {
            int value = 0;
            // Sums into the captured local; an empty list gives 0, and e.g. boxes worth 100 and 37
            // give 137.
            m_LNumbox.ForEach(box => value += box.Value);
            return value;
        }

        private void Update()
        {
            m_Text.text = GetValue().ToString();
        }
    }
}
