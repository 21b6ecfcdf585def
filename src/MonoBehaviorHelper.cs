/*
 * Lazy singleton lookup: the first read of Instance searches the scene for an object of type T and
 * caches it for later reads.
 */
using UnityEngine;

public class MonoBehaviorHelper<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static readonly object Lock = new object();

    public static T Instance
    {
        get
        {
            lock (Lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // When several exist, an error is logged but the first one found is still
                    // returned.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        Debug.LogError("[MonoBehaviorHelper] Something went really wrong  - there should never be more than 1 same script! Reopening the scene might fix it.");
                        return _instance;
                    }
                }

                return _instance;
            }
        }
    }
}
