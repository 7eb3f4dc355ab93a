/*
 * Binds the serialized InputEventSystemMono as the single IInputEventSystem, so every [Inject]
 * member in the input classes receives this same instance.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.InputEventSystem
{
    public class InputEventSystemInstaller : MonoInstaller
    {
        [SerializeField]
        private InputEventSystemMono inputEventHandlerManager;
        public override void InstallBindings()
        {
            Container.Bind<IInputEventSystem>().FromInstance(inputEventHandlerManager).AsSingle();
        }
    }
}
