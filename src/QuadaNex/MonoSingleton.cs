using UnityEngine;

namespace QuadaNex
{
    /// <summary>
    /// One instance per scene, reachable as Instance once its Awake has run; Init runs from Awake, so
    /// before any Start.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T)this;
            Init();
        }

        public virtual void Init()
        {
        }
    }
}
