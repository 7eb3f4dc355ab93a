using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.GreaterThan_Quiz.Scripts
{
    /// <summary>
    /// The PacPix between the two numbers: its mouth shows the sign the pupil chose ("&lt;", "=" or "&gt;").
    /// </summary>
    public class PacPixMgr : MonoBehaviour
    {
        [SerializeField] private Text m_Sign;

        /// <summary>Shows the PacPix for a sign: -1 is "&lt;", 0 is "=", 1 is "&gt;".</summary>
        public void Show(int sign)
        {
            m_Sign.text = sign < 0 ? "<" : sign > 0 ? ">" : "=";
            gameObject.SetActive(true);
        }

        public void Kill()
        {
            gameObject.SetActive(false);
        }
    }
}
