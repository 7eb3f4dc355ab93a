using UnityEngine;

namespace TalreLin.School.Core.Tools.Pipes
{
    /// <summary>
    /// The product's bank of valuable pipes, bound once per product: each is the resource
    /// "Pipes/KEY" (e.g. "Std"), a PipeVlb prefab.
    /// </summary>
    public class PipeVlbBk
    {
        public PipeVlb GetElement(string _key)
        {
            return Resources.Load<PipeVlb>("Pipes/" + _key);
        }
    }
}
