/*
 * Gives each MonoBehaviour type T one lazily found scene instance: the first read searches the
 * scene, caches the result and logs an error if none exists. When the cached object is destroyed
 * it clears the cache, so the next read searches again.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogError("An instance of " + typeof(T) +
                       " is needed in the scene, but there is none.");
                }
            }
            return instance;
        }
    }

    protected virtual void OnDestroy()
    {
        if (ReferenceEquals(this, instance))
        {
            instance = null;
        }
    }
}
