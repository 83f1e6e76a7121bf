using UnityEngine;

namespace Game42
{
    internal class LMMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        private static T _instance;

        /// <summary> The one instance, created on a new object when there is none. </summary>
        internal static T GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GameObject (typeof (T).Name).AddComponent<T> ();
            }
            return _instance;
        }
    }
}
