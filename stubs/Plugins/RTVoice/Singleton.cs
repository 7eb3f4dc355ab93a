// Stand-in for Crosstales Common (Crosstales.Common.Util): the scene singleton base of RT-Voice's Speaker.
using UnityEngine;

namespace Crosstales.Common.Util
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        static T instance;

        // Made on first use.
        public static T Instance
        {
            get
            {
                if (instance == null) CreateInstance();
                return instance;
            }
        }

        public static void CreateInstance(bool searchExistingGameObject = true, bool deleteExistingInstance = false)
        {
            if (deleteExistingInstance) DeleteInstance();
            if (instance == null && searchExistingGameObject) instance = FindObjectOfType<T>();
            if (instance != null) return;
            var gameObject = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(gameObject);
            instance = gameObject.AddComponent<T>();
        }

        public static void DeleteInstance()
        {
            if (instance != null) Destroy(instance.gameObject);
            instance = null;
        }
    }
}
