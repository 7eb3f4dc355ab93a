// Stand-in for the Unity engine (UnityEngine): editor and diagnostic helpers (Gizmos, GUI draw nothing; Profiler, SystemInfo report this process).
using System;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>Immediate-mode GUI: nothing is shown, so no button is ever pressed and text areas keep their text.</summary>
    public static class GUI
    {
        public static void Box(Rect position, string text) { }
        public static bool RepeatButton(Rect position, string text) => false;
        public static string TextArea(Rect position, string text) => text;
    }

    public static class SystemInfo
    {
        /// <summary>Megabytes.</summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int graphicsMemorySize => 0;
        public static string deviceModel => "Stand-in";
        public static string deviceName => Environment.MachineName;
    }
}

namespace UnityEngine.Profiling
{
    /// <summary>Memory figures of this .NET process in bytes.</summary>
    public static class Profiler
    {
        public static long GetMonoHeapSizeLong() => GC.GetGCMemoryInfo().HeapSizeBytes;
        public static long GetMonoUsedSizeLong() => GC.GetTotalMemory(false);
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetTotalReservedMemoryLong() => Environment.WorkingSet;
        public static long GetTotalUnusedReservedMemoryLong() => Math.Max(0L, Environment.WorkingSet - GC.GetTotalMemory(false));
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>The game imports this namespace (ResourceBundle.cs) without using a type of it.</summary>
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
