using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox.Tools
{
    public static class TransformExtension
    {
        /// <summary>
        /// Direct looks among the children only; Recursive looks through the whole hierarchy below, depth first.
        /// </summary>
        public enum SearchType
        {
            Direct,
            Recursive
        }

        /// <summary>
        /// The first transform named so below the transform, or null.
        /// </summary>
        public static Transform FindInChildren(this Transform transform, string name, SearchType searchType)
        {
            foreach (Transform child in transform)
            {
                if (child.name == name)
                {
                    return child;
                }
                if (searchType == SearchType.Recursive)
                {
                    Transform found = child.FindInChildren(name, searchType);
                    if (found)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
