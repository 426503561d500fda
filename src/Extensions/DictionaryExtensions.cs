using System;
using System.Collections.Generic;

namespace CaldaNor.Extensions
{
    /// <summary>
    /// Container class for all possible <see cref="Dictionary{TKey,TValue}"/> extension methods
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Create a clone of the dictionary by invoking <see cref="ICloneable"/> for each element. 
        /// That will result in a deep clone.
        /// </summary>
        public static Dictionary<TKey, TValue> GetDeepClone<TKey, TValue>(this Dictionary<TKey, TValue> original)
            where TValue : ICloneable
        {
            // Pass the original comparer as well ..
            var deepClone = new Dictionary<TKey, TValue>(original.Count, original.Comparer);
            foreach (var pair in original)
            {
                var value = pair.Value;

                // Keys are shared, not cloned. A null value throws, and whether the clone is deep
                // depends on each value's Clone method.
                deepClone.Add(pair.Key, (TValue)value.Clone());
            }

            return deepClone;
        }
    }
}
