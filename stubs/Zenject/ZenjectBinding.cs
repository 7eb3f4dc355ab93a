// Replacement for Zenject: ZenjectBinding, the scene component that binds other components of the scene in its context.
using UnityEngine;

namespace Zenject
{
    public class ZenjectBinding : MonoBehaviour
    {
        public enum BindTypes
        {
            Self,
            AllInterfaces,
            AllInterfacesAndSelf,
        }

        public Component[] Components = new Component[0];
        public string Identifier = "";
        public BindTypes BindType = BindTypes.Self;

        /// <summary>Binds each component as the bind type says (run by its context before the installers).</summary>
        internal void Bind(DiContainer container)
        {
            foreach (var component in Components)
            {
                var type = component.GetType();
                if (BindType != BindTypes.AllInterfaces) container.Bind(type).WithId(Identifier == "" ? null : Identifier).FromInstance(component);
                if (BindType != BindTypes.Self)
                    foreach (var contract in type.GetInterfaces())
                        container.Bind(contract).WithId(Identifier == "" ? null : Identifier).FromInstance(component);
            }
        }
    }
}
