using System.Collections.Generic;
using UnityEngine;

public static class InterfaceHelper
{
    /// <summary>
    /// Every MonoBehaviour in the loaded scenes that implements T.
    /// </summary>
    public static IList<T> FindObjects<T>(bool includeInactive)
    {
        List<T> found = new List<T>();

        foreach (Object behaviour in Object.FindObjectsOfType(typeof(MonoBehaviour), includeInactive))
        {
            if (behaviour is T match)
            {
                found.Add(match);
            }
        }

        return found;
    }
}
