using TalreLin.School.Core.Tools.NumBox;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.Centinette
{
    /// <summary>
    /// The counter of a hundred box: shows the value of the box it is in.
    /// </summary>
    public class CompteurBox : MonoBehaviour
    {
        [SerializeField]
        private Text m_Text;

        private void Update()
        {
            m_Text.text = GetComponentInParent<NumBox100>().Value.ToString();
        }
    }
}
