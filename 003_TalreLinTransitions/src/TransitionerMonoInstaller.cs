/*
 * Binds the serialized transitioner instance to its own type and to every interface it implements,
 * such as ITransitioner.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.Transitions
{
    public class TransitionerMonoInstaller : MonoInstaller
    {
        [SerializeField] private MonoTransitioner monoTransitioner;
        
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<MonoTransitioner>().FromInstance(monoTransitioner);
        }
    }
}
