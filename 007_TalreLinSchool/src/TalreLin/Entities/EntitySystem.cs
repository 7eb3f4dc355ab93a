using UnityEngine;
using Zenject;

namespace TalreLin.Entities
{
    /// <summary>
    /// A behaviour working on entity models; its [Enject] models are filled when it starts.
    /// </summary>
    public class EntitySystem : MonoBehaviour
    {
        [Inject]
        private EntitySystemManager systemManager;

        public virtual void Start()
        {
            systemManager.AddSystem(this);
        }

        public T GetSystem<T>() where T : EntitySystem
        {
            return systemManager.GetSystem<T>();
        }
    }
}
