using UnityEngine;
using Zenject;

namespace VALROVIA.NumericalInputTemporary
{
    /// <summary>
    /// Binds the scene's keypad, which the number line's keypad container and the keypad test inject.
    /// </summary>
    public class NumericalKeyboardInstaller : MonoInstaller
    {
        [SerializeField] private NumericalKeyboard numericalKeyboard;

        public override void InstallBindings()
        {
            Container.BindInstance(numericalKeyboard);
        }
    }
}
