/*
 * Writes each value validated on the Zenject-injected NumericalKeyboard into a Text, subscribing
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace VALROVIA.NumericalInputTemporary
{
    public class NumericalInputTest : MonoBehaviour
    {
        [SerializeField] private Text textResultl;
        [Inject] private NumericalKeyboard keyBoard;
        
        private void Start()
        {
            keyBoard.onValidate += ShowResult;
        }
        
        private void ShowResult(double value)
        {
            textResultl.text = value.ToString();
        }
    }
}
