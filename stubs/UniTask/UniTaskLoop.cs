// Replacement for UniTask (Cysharp.Threading.Tasks): its player loop, run by the stand-in engine's frame loop (EngineLoop.PreUpdate).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    internal static class UniTaskLoop
    {
        static List<Func<bool>> pending = new List<Func<bool>>();
        static float lastTime;

        static UniTaskLoop()
        {
            EngineLoop.PreUpdate += Run;
        }

        // An item is called once per frame until it returns false; one added during a frame first runs on the next.
        public static void Add(Func<bool> item)
        {
            DropOnWorldReset();
            pending.Add(item);
        }

        static void Run()
        {
            DropOnWorldReset();
            var running = pending;
            pending = new List<Func<bool>>();
            var kept = new List<Func<bool>>();
            foreach (var item in running)
            {
                bool keep;
                try
                {
                    keep = item();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    keep = false;
                }
                if (keep) kept.Add(item);
            }
            kept.AddRange(pending);
            pending = kept;
        }

        // EngineLoop.Reset() sets the time back: waits of the dropped world never resume in the next one.
        static void DropOnWorldReset()
        {
            if (Time.time < lastTime) pending.Clear();
            lastTime = Time.time;
        }
    }
}
