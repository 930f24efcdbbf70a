/*
 * Lazily supplies one MonoBehaviour of type T for each closed generic type. Instance first returns
 * an existing T found in the scene; otherwise it creates a GameObject named after T, adds a new T
 * to it and keeps it across scene loads.
 */
using UnityEngine;

namespace NetProto {
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        private static T _instance;
        private static object _lock = new object();
        private static bool applicationIsQuitting = false;

        public static T Instance {
            get {
                if (applicationIsQuitting) {
                    return null;
                }
                lock (_lock) {
                    if (_instance == null) {
                        _instance = (T)FindObjectOfType(typeof(T));
                    }
                    if (_instance == null) {
                        GameObject singleton = new GameObject(typeof(T).Name);
                        _instance = singleton.AddComponent<T>();
                        DontDestroyOnLoad(singleton);
                    }
                    return _instance;
                }
            }
        }

        public void OnDestroy() {
            // The flag is static per T, so once any T is destroyed, Instance returns null for the
            // rest of the run.
            applicationIsQuitting = true;
        }
    }
}
