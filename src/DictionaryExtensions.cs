/*
 * Merges one dictionary into another in place; both public methods share one recursive walker and
 * differ only in whether values under keys present on both sides are replaced.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DictionaryExtensions
{
    /// <summary>
    /// This merge method will not override existing keys or add new keys if that key already exists
    /// </summary>
    public static void Merge<TKey, TValue>
    (this IDictionary<TKey, TValue> self, IDictionary<TKey, TValue> mergeWith, int mergeSubDictionaryLevel = 0)
    {
        // Existing keys keep their values; only keys missing from self are added.
        self.MergeRecursively(mergeWith, mergeSubDictionaryLevel, false);
    }

    public static void MergeOverwrite<TKey, TValue>
    (this IDictionary<TKey, TValue> self, IDictionary<TKey, TValue> mergeWith, int mergeSubDictionaryLevel = 0)
    {
        self.MergeRecursively(mergeWith, mergeSubDictionaryLevel, true);
    }

    /// <summary>
    /// With level 1, if both sides map a key to a nested dictionary of the same type, the inner
    /// pair is merged at level 0, where nested values count as plain values.
    /// </summary>
    private static void MergeRecursively<TKey, TValue>(this IDictionary<TKey, TValue> self, IDictionary<TKey, TValue> mergeWith, int mergeSubDictionaryLevel, bool overwriteDuplicates)
    {
        // A null source logs a warning and leaves self unchanged.
        if (mergeWith == null)
        {
            Debug.LogWarning("Trying to merge a null dictionary into " + self);
            return;
        }

        foreach (var key in mergeWith.Keys)
        {

            // If key exists
            if (self.ContainsKey(key))
            {
                // Nested values are merged only while depth remains and both are IDictionary with
                // the same key and value types.
                if (mergeSubDictionaryLevel > 0 && self[key] is IDictionary<TKey, TValue> && mergeWith[key] is IDictionary<TKey, TValue>)
                {
                    var selfSub = self[key] as IDictionary<TKey, TValue>;
                    var mergeWithSub = mergeWith[key] as IDictionary<TKey, TValue>;
                    selfSub.MergeRecursively(mergeWithSub, mergeSubDictionaryLevel - 1, overwriteDuplicates);
                }
                else if (overwriteDuplicates)
                {
                    self[key] = mergeWith[key];
                }

            }
            else
            {
                self.Add(key, mergeWith[key]);
            }

        }
    }
}
