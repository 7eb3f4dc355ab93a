using System;

namespace TalreLin.Entities.Attributes
{
    /// <summary>
    /// Marks an EntityModel&lt;T&gt; field of an EntitySystem for the EntitySystemManager to fill
    /// when the system starts. Models here always follow their entities at once, whatever the flag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnjectAttribute : Attribute
    {
        public bool Immediate { get; }

        public EnjectAttribute(bool immediate = false)
        {
            Immediate = immediate;
        }
    }
}
