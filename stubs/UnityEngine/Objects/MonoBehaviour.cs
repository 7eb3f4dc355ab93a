// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, its lifecycle state and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, running, started, startQueued;

        public bool useGUILayout { get; set; } = true;

        /// <summary>Runs the routine to its first yield now, then resumes it each frame as its yields say.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartRoutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines() => EngineLoop.StopRoutines(this);
    }
}
