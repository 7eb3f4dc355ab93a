/*
 * Defines an exception type with the three usual constructors, plus a static method that describes
 * the type to Zenject as built through a factory with nothing to inject.
 */
using System;

namespace TalreLin.School.Books
{
    public partial class ManifestException : Exception
    {
        public ManifestException()
        {
        }

        public ManifestException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException so the underlying failure stays traceable.
        /// </summary>
        public ManifestException(string message, Exception inner) : base(message, inner)
        {
        }

        [global::Zenject.Internal.Preserve]
        static global::Zenject.InjectTypeInfo __zenCreateInjectTypeInfo()
        {
            // The empty arrays mean the constructor takes no injected arguments and there are no
            // inject methods or members.
            var injectTypeInfo = new global::Zenject.InjectTypeInfo(
                typeof(global::TalreLin.School.Books.ManifestException),
                new global::Zenject.InjectTypeInfo.InjectConstructorInfo(
                    __zenCreate,
                    new global::Zenject.InjectableInfo[]
                    {
                    }
                ),
                new global::Zenject.InjectTypeInfo.InjectMethodInfo[]
                {
                },
                new global::Zenject.InjectTypeInfo.InjectMemberInfo[]
                {
                }
            );
            return injectTypeInfo;
        }
    }
}
