/*
 * Builds a multi-line text report of current memory figures. System and graphics memory come from
 * SystemInfo in megabytes. Mono heap, total allocated, reserved and unused-reserved memory come
 * from Profiler in bytes. The report can be followed by device model and name and by a list of
 * loaded scenes. Every call samples the values at that moment and returns the text without logging
 * it, so the caller decides where it goes.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using VALROVIA.Extensions;

namespace TalreLin.MemoryInfoTool
{
    public class MemoryInfo
    {
        public string DumpMemoryInfo(string message, bool includeDeviceInfo = true, bool includeScenes = true)
        {
            // The caller's message appears on the first line, right after the "MemoryInfo: "
            // prefix, so reports taken at different moments can be told apart in a log.
            var stringBuilder = new StringBuilder().Append("MemoryInfo: ")
                                                   .AppendLine(message)
                                                   .Append(" -systemMemorySize ")
                                                   .Append(SystemInfo.systemMemorySize)
                                                   .AppendLine(" megabytes")
                                                   .Append(" -graphicsMemorySize ")
                                                   .Append(SystemInfo.graphicsMemorySize)
                                                   .AppendLine(" megabytes")
                                                   .Append(" -MonoHeapSizeLong : ")
                                                   .Append(Profiler.GetMonoHeapSizeLong())
                                                   .AppendLine(" bytes")
                                                   .Append(" -MonoUsedSizeLong : ")
                                                   .Append(Profiler.GetMonoUsedSizeLong())
                                                   .AppendLine(" bytes")
                                                   .Append(" -TotalAllocatedMemoryLong : ")
                                                   .Append(Profiler.GetTotalAllocatedMemoryLong())
                                                   .AppendLine(" bytes")
                                                   .Append(" -TotalReservedMemoryLong : ")
                                                   .Append(Profiler.GetTotalReservedMemoryLong())
                                                   .AppendLine(" bytes")
                                                   .Append(" -TotalUnusedReservedMemoryLong : ")
                                                   .Append(Profiler.GetTotalUnusedReservedMemoryLong())
                                                   .AppendLine(" bytes")
                                                   .AppendWhere(includeDeviceInfo, "DeviceInfo: ").AppendLine()
                                                   .AppendWhere(includeDeviceInfo, " - deviceModel ")
                                                   .AppendLine(SystemInfo.deviceModel)
                                                   .AppendWhere(includeDeviceInfo, " - deviceName ")
                                                   .AppendLine(SystemInfo.deviceName);
            // The scene list is appended last, after the memory and device lines, and only when
            // the flag is set.
            if (includeScenes)
            {
                stringBuilder.AppendLine("Loaded Scenes Info: ");
                // SceneManager.sceneCount counts the scenes currently loaded, which can be several
                // when scenes are loaded additively.
                for (var i = 0; i < SceneManager.sceneCount; i++)
                {
                    var scene = SceneManager.GetSceneAt(i);
                    // A scene is marked active by comparing build indices rather than Scene
                    // values. For example, if the active scene has build index 2, the loaded scene
                    // whose build index is 2 gets the " (active)" suffix.
                    var isActive = SceneManager.GetActiveScene().buildIndex == scene.buildIndex;
                    stringBuilder
                        .Append(" - ")
                        .Append(scene.name)
                        .AppendWhere(isActive, " (active)")
                        .AppendLine();
                }
            }
            return stringBuilder.ToString();
        }
    }
}
