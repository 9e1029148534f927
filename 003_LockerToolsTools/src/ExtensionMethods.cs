/*
 * Dictionary helpers: an insert-or-overwrite, and a lookup that stores a fallback for missing
 * keys.
 */
using System.Collections.Generic;

namespace Locker.Tools.Tools
{
    public static class ExtensionMethods
    {
        public static void AddOrUpdate<K, T>(this Dictionary<K, T> dict, K key, T value)
        {
            if (dict.ContainsKey(key))
                dict[key] = value;
            else dict.Add(key, value);
        }

        public static T GetDefault<K, T>(this Dictionary<K, T> dict, K key, T defaultValue)
        {
            if (dict != null && dict.ContainsKey(key))
                return dict[key];
            else
            {
                // A missing key gets the default stored for later lookups; a null dictionary
                // simply returns the default.
                dict?.AddOrUpdate(key, defaultValue);
                return defaultValue;
            }
        }
    }    
}
