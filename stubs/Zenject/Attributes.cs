// Replacement for Zenject: the injection attributes ([Inject], [InjectOptional], [InjectLocal]) and Zenject.Internal.Preserve.
using System;

namespace Zenject
{
    /// <summary>Marks what the container fills; Id picks a binding made WithId, Optional leaves it as is when nothing is bound.</summary>
    public abstract class InjectAttributeBase : Attribute
    {
        public bool Optional { get; set; }
        public object Id { get; set; }
    }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter
        | AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectAttribute : InjectAttributeBase { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute() { Optional = true; }
    }

    /// <summary>Resolves from the injecting container only, not from its parents.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectLocalAttribute : InjectAttributeBase { }
}

namespace Zenject.Internal
{
    /// <summary>Keeps a member from code stripping; nothing to do here.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute { }
}
