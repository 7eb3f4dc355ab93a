using System;

namespace TalreLin.School.Core
{
    /// <summary>
    /// The pedagogy of a product (bound in the product context); its settings come from the product.
    /// </summary>
    public class PedagogyManager
    {
        [Serializable]
        public class Settings
        {
            public bool startWithInputToolWrite;
        }
    }
}
