using System;
using UnityEngine;

namespace TalreLin.School.Core.Tools.EntitySystem.Spawner
{
    /// <summary>
    /// A spawner as the controllers serialize it; its settings hold the cap on the value in the scene.
    /// </summary>
    public abstract class EntitySpawnerBase : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public int max;
        }

        [SerializeField]
        protected Settings settings;

        public Settings CurrentSettings
        {
            get { return settings; }
        }
    }
}
