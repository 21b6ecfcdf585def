/*
 * Coroutine that reports false at once when the device has no network, otherwise true or false
 * depending on whether a web request returns an error.
 */
using System.Collections;
using UnityEngine;

public static class InternetReachability
{
    public static IEnumerator Check(System.Action<bool> connection)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // set error
            connection(false);
        }
        else
        {
            WWW www = new WWW("http://google.com");
            // Suspends until the request finishes, so callers must run this with StartCoroutine.
            yield return www;

            if (www.error != null)
            {
                // set error (timeout)
                connection(false);
            }
            else // www.error == null
            {
                // success
                connection(true);
            }
        }
    }
}
