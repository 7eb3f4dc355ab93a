/*
 * Adds a new 256×256 texture on every tick to raise memory use steadily. On Unity's low-memory
 * warning, or when disposed, all held textures are destroyed and the list is cleared. Ticking then
 * continues and growth starts again.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.MemoryInfoTool
{
    public class MemoryStressor : IInitializable, System.IDisposable, ITickable
    {
        private readonly List<Texture2D> textures = new List<Texture2D>();

        public void Initialize()
        {
            Application.lowMemory += OnApplicationLowMemory;
        }

        void OnApplicationLowMemory()
        {
            Dispose();
        }

        public void Tick()
        {
            textures.Add(new Texture2D(256, 256));
        }

        public void Dispose()
        {
            foreach (var texture in textures)
            {
                Object.Destroy(texture);
            }
            
            textures.Clear();
        }
    }
}
