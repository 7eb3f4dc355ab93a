/*
 * Turns the serialized NNModel asset into a runtime Barracuda Model with ModelLoader.Load and
 * binds that instance in the Zenject container for injection.
 */
using Zenject;
using UnityEngine;
using Unity.Barracuda;

namespace TalreLin.School.Utilities.NumberRecognitionBoxModelInjector
{
    public class BarracudaModelInstaller : MonoInstaller
    {
        [SerializeField]
        private NNModel model;

        public override void InstallBindings()
        {
            Container.BindInstance(ModelLoader.Load(model));
        }
    }
}
