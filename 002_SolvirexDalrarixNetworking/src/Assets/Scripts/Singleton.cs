using UnityEngine;

namespace NetProto {
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        private static T _instance;
        private static object _lock = new object();
        private static bool applicationIsQuitting = false;

        public void OnDestroy() {
            applicationIsQuitting = true;
        }
    }
}
