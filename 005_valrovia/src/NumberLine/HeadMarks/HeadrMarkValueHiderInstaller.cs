/*
 * Binds the serialized HeadMarkViewValueHider instance as a single Zenject binding, so other
 * components can inject that same object.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine.HeadMarks
{
    public class HeadrMarkValueHiderInstaller : MonoInstaller
    {
        [SerializeField]
        private HeadMarkViewValueHider headMarkViewValueHider;

        public override void InstallBindings()
        {
            Container.Bind<HeadMarkViewValueHider>().FromInstance(headMarkViewValueHider).AsSingle();
        }
    }
}
