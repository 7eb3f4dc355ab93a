namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// The product's bank of valuable prefabs, bound once per product. Its look-ups (GetVlb,
    /// GetElement) return ValuableBase prefabs, which come with the valuables' area.
    /// </summary>
    public class ValueableBk
    {
        /// <summary>
        /// The element prefab of that name (a counting object: "pomme", "voiture", "doigts", ...), from Resources/Valuables.
        /// </summary>
        public UnityEngine.GameObject GetElement(string name)
        {
            return UnityEngine.Resources.Load<UnityEngine.GameObject>("Valuables/" + name);
        }
    }
}
