// Replacement for Zenject: installers (Installer<..> with its static Install, MonoInstaller, ScriptableObjectInstaller).
using UnityEngine;

namespace Zenject
{
    /// <summary>A plain installer, made and injected by the container (with the Install arguments) before InstallBindings.</summary>
    public abstract class InstallerBase
    {
        [Inject] protected DiContainer Container { get; private set; }

        public virtual void InstallBindings() { }
    }

    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container) => container.Install(typeof(TDerived));
    }

    public abstract class Installer<TParam1, TDerived> : InstallerBase where TDerived : Installer<TParam1, TDerived>
    {
        public static void Install(DiContainer container, TParam1 p1) =>
            container.Install(typeof(TDerived), new TypeValuePair(typeof(TParam1), p1));
    }

    public abstract class Installer<TParam1, TParam2, TDerived> : InstallerBase where TDerived : Installer<TParam1, TParam2, TDerived>
    {
        public static void Install(DiContainer container, TParam1 p1, TParam2 p2) =>
            container.Install(typeof(TDerived), new TypeValuePair(typeof(TParam1), p1), new TypeValuePair(typeof(TParam2), p2));
    }

    /// <summary>An installer component; its context injects it, then runs InstallBindings.</summary>
    public class MonoInstaller : MonoBehaviour
    {
        [Inject] protected DiContainer Container { get; private set; }

        public virtual void InstallBindings() { }

        public virtual void Start() { }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

    /// <summary>An installer asset; its context (or whoever injects it) sets its Container.</summary>
    public class ScriptableObjectInstaller : ScriptableObject
    {
        [Inject] protected DiContainer Container { get; private set; }

        public virtual void InstallBindings() { }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }
}
