/*
 * Adds random picking from a sequence, and one-shot listeners for UnityEvents that remove
 * themselves on their first invocation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public static class HelperExtensions
{
    public static T RandomOne<T>(this IEnumerable<T> items)
    {
        if (items == null)
        {
            throw new ArgumentException("Cannot randomly pick an item from the list, the list is null!");
        }

        // Null or empty input throws ArgumentException rather than returning a default.
        if (items.Count() == 0)
        {
            throw new ArgumentException("Cannot randomly pick an item from the list, there are no items in the list!");
        }

        // The integer Random.Range excludes its upper bound, so for three items the index is 0, 1
        // or 2.
        var randomIndex = UnityEngine.Random.Range(0, items.Count());

        return items.ElementAt(randomIndex);
    }

    public static UnityEvent AddOnce(this UnityEvent evnt, UnityAction callback)
    {
        // Declared as null first so the lambda can refer to itself when removing.
        UnityAction callBackCollector = null;
        callBackCollector = () =>
        {
            // The wrapper removes itself before calling the callback; the event is returned for
            // chaining.
            evnt.RemoveListener(callBackCollector);
            callback();
        };

        evnt.AddListener(callBackCollector);

        return evnt;
    }

    public static UnityEvent<T> AddOnce<T>(this UnityEvent<T> evnt, UnityAction<T> callback)
    {
        UnityAction<T> callBackCollector = null;
        callBackCollector = (obj) =>
        {
            evnt.RemoveListener(callBackCollector);
            callback(obj);
        };

        evnt.AddListener(callBackCollector);

        return evnt;
    }
}
