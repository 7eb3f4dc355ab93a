using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core
{
    /// <summary>
    /// A component giving the tags of its object (a shape character's shape, colour, parts).
    /// </summary>
    public abstract class TaggeableBase : MonoBehaviour, ITaggeable
    {
        public abstract List<string> GetLTags();
    }
}
