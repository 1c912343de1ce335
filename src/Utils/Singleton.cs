using UnityEngine;

namespace Utils
{
    /// <summary>
    /// The one instance of T, made on its own GameObject at the first getInstance, so the player
    /// loop ticks it. A destroyed instance is made again.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T getInstance()
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
