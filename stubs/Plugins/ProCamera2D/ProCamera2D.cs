// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the 2D camera helper; it keeps its enabled state and moves no camera.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;

        // The one in the scene; without one, it is added to the main camera (or a new object).
        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2D>();
                if (instance == null)
                {
                    var host = Camera.main != null ? Camera.main.gameObject : new GameObject("ProCamera2D");
                    instance = host.AddComponent<ProCamera2D>();
                }
                return instance;
            }
        }

        void OnEnable() => Debug.Log("ProCamera2D: following on");

        void OnDisable() => Debug.Log("ProCamera2D: following off");
    }
}
