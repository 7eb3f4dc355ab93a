/*
 * Hands the Model that Zenject injects to the NumberRecognizerBarracuda on the same GameObject
 * during Awake.
 */
using Zenject;
using UnityEngine;
using Unity.Barracuda;
using TalreLin.NumberRecognitionBox.NumberRecognizer;

namespace TalreLin.School.Utilities.NumberRecognitionBoxModelInjector
{
    [RequireComponent(typeof(NumberRecognizerBarracuda))]
    public class BarracudaModelSetter : MonoBehaviour
    {
        [Inject]
        Model model;

        /// <summary>
        /// Must be assigned in the inspector; RequireComponent only ensures the component exists,
        /// not this reference.
        /// </summary>
        [SerializeField]
        NumberRecognizerBarracuda recognizerBarracuda;

        public void Awake()
        {
            recognizerBarracuda.Model = model;
        }
    }
}
