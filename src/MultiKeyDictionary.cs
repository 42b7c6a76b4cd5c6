/*
 * Two-level dictionary. Its indexer creates and stores an empty inner dictionary for a missing
 * outer key. ContainsKey(key1, key2) checks both levels without adding anything.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    new public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());

            this.TryGetValue(key, out Dictionary<T2, T3> result);
            return result;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        this.TryGetValue(key1, out Dictionary<T2, T3> result);
        return result != null && result.ContainsKey(key2);
    }
}
