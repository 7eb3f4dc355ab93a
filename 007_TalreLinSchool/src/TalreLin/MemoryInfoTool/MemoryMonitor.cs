/*
 * Logs a memory report at startup and handles Unity's low-memory warning. On each warning it logs
 * a report, asks Unity to unload unused assets, logs a second report for comparison, then logs an
 * exception so the event surfaces as an error.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.MemoryInfoTool
{
    public class MemoryMonitor : IInitializable, System.IDisposable
    {
        private readonly MemoryInfo memoryInfo = new MemoryInfo();

        public void Initialize()
        {
            Application.lowMemory += OnLowMemory;
            Debug.Log(memoryInfo.DumpMemoryInfo("Start()", true, true));
        }

        public void Dispose()
        {
            Application.lowMemory -= OnLowMemory;
        }

        private void OnLowMemory()
        {
            Debug.Log(memoryInfo.DumpMemoryInfo("OnLowMemory()", true, true));
            Resources.UnloadUnusedAssets();
            Debug.Log(memoryInfo.DumpMemoryInfo("OnLowMemory(). After", true, true));
            // The exception is logged, not thrown, so the handler still returns normally.
            Debug.LogException(new System.Exception("OnLowMemory"));
        }
    }
}
