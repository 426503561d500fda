/*
 * Keeps a one-to-one map that can be searched from either side, using two dictionaries: forward
 * from key to value and reverse from value to key. Every mutating member updates both together.
 * Lookups by key go to the forward dictionary and lookups by value to the reverse one.
 * Enumeration, Keys, Values, Count and serialization go through the forward dictionary alone, and
 * the non-generic IDictionary members cast their object arguments and call the typed overloads.
 */
using System;
using System.Runtime.Serialization;

namespace CaldaNor {
  public class BiDirectionalDictionary<TKey, TValue> : System.Collections.Generic.IDictionary<TKey, TValue>, System.Collections.IDictionary, ISerializable, IDeserializationCallback {
    System.Collections.Generic.Dictionary<TKey, TValue> keyValueDic;
    System.Collections.Generic.Dictionary<TValue, TKey> valueKeyDic;

    public BiDirectionalDictionary() {
      // With equal types the key indexer and the value indexer, and both Remove overloads, would
      // take the same parameter type, so the two directions could not be told apart.
      if (typeof(TKey) == typeof(TValue))
        throw new NotSupportedException("This class cannot suport keys and values of the same type");

      this.keyValueDic = new System.Collections.Generic.Dictionary<TKey, TValue>();
      this.valueKeyDic = new System.Collections.Generic.Dictionary<TValue, TKey>();
    }

    public System.Collections.Generic.Dictionary<TKey, TValue>.KeyCollection Keys {
      get { return keyValueDic.Keys; }
    }
    
    public System.Collections.Generic.Dictionary<TKey, TValue>.ValueCollection Values {
      get { return keyValueDic.Values; }
    }

    public TValue this[TKey key] {
      get { return keyValueDic[key]; }
      // A value may belong to one key only, so if it is already mapped, its previous key leaves
      // the forward dictionary first, and the key's previous value leaves the reverse one.
      // Example: with 1→"a", setting this[2] = "a" drops key 1, then stores 2→"a" and "a"→2.
      set {
        if (valueKeyDic.ContainsKey(value))
          keyValueDic.Remove(valueKeyDic[value]);
        if (keyValueDic.ContainsKey(key))
          valueKeyDic.Remove(keyValueDic[key]);

        keyValueDic[key] = value;
        valueKeyDic[value] = key;
      }
    }

    public TKey this[TValue valueAsKey] {
      get { return valueKeyDic[valueAsKey];}
      // Mirrors the key indexer: assigning a key that already belongs to another value first
      // removes that value from the reverse dictionary, and the value's previous key from the
      // forward one.
      set {
        if (keyValueDic.ContainsKey(value))
          valueKeyDic.Remove(keyValueDic[value]);
        if (valueKeyDic.ContainsKey(valueAsKey))
          keyValueDic.Remove(valueKeyDic[valueAsKey]);

        keyValueDic[value] = valueAsKey;
        valueKeyDic[valueAsKey] = value;
      }
    }

    public System.Collections.Generic.Dictionary<TKey, TValue>.Enumerator GetEnumerator() {
      return keyValueDic.GetEnumerator();
    }

    public void Add(TKey key, TValue value) {
      // Both sides are checked before either dictionary changes, so a duplicate key or value
      // throws while the two dictionaries still match.
      if(ContainsKey(key)) 
        throw new ArgumentException(string.Format("The key {0} is already exist in the dictionary", key));
      if(ContainsValue(value))
        throw new ArgumentException(string.Format("The value {0} is already exist in the dictonary", value));

      keyValueDic.Add(key, value);
      valueKeyDic.Add(value, key);
    }

    public bool Remove(TKey key) {
      // Removing an unknown key returns false, as the IDictionary contract asks; Remove(TValue)
      // behaves the same way for an unknown value.
      TValue valueToRemove;
      return keyValueDic.TryGetValue(key, out valueToRemove) && Remove(key, valueToRemove);
    }

    public bool Remove(TValue value) {
      TKey keyToRemove;
      return valueKeyDic.TryGetValue(value, out keyToRemove) && Remove(keyToRemove, value);
    }

    bool Remove(TKey key, TValue value) {
      // The && short-circuits, so the reverse entry is touched only when the forward removal
      // succeeded.
      return keyValueDic.Remove(key) && valueKeyDic.Remove(value);
    }

    public void Add(System.Collections.Generic.KeyValuePair<TKey, TValue> item) {
      Add(item.Key, item.Value);
    }

    public void Clear() {
      keyValueDic.Clear();
      valueKeyDic.Clear();
    }

    public bool Contains(System.Collections.Generic.KeyValuePair<TKey, TValue> item) {
      if (keyValueDic.ContainsKey(item.Key))
        return keyValueDic[item.Key].Equals(item.Value);
      return false;
    }

    public int Count {
      get { return keyValueDic.Count;}
    }

    public bool Remove(System.Collections.Generic.KeyValuePair<TKey, TValue> item) {
      return Contains(item) && Remove(item.Key, item.Value);
    }

    System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>.GetEnumerator() {
      return keyValueDic.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    public void CopyTo(System.Collections.Generic.KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
      // Pairs are written in the forward dictionary's enumeration order, one slot each from
      // arrayIndex on; an array that is too short throws IndexOutOfRangeException part way
      // through.
      int currentIndex = arrayIndex;

      foreach (var item in this) {
        array[currentIndex] = item;
        currentIndex++;
      }
    }

    public bool IsReadOnly {
      get { return false;}
    }

    public bool ContainsKey(TKey key) {
      return keyValueDic.ContainsKey(key);
    }

    public bool ContainsValue(TValue value) {
      return valueKeyDic.ContainsKey(value);
    }

    public void OnDeserialization(object sender) {
      keyValueDic.OnDeserialization(sender);
      valueKeyDic.Clear();
      foreach (var item in keyValueDic)
        valueKeyDic.Add(item.Value, item.Key);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      keyValueDic.GetObjectData(info, context);
    }

    public void CopyTo(Array array, int index) {
      // Only an array of KeyValuePair<TKey, TValue> survives the as conversion; any other array
      // type is passed on as null.
      this.CopyTo(array as System.Collections.Generic.KeyValuePair<TKey, TValue>[], index);
    }

    bool System.Collections.ICollection.IsSynchronized {
      get { return ((System.Collections.ICollection)keyValueDic).IsSynchronized; }
    }

    object System.Collections.ICollection.SyncRoot {
      get { return ((System.Collections.ICollection)keyValueDic).SyncRoot; }
    }

    bool System.Collections.IDictionary.IsFixedSize {
      get { return ((System.Collections.IDictionary)keyValueDic).IsFixedSize; }
    }

    int System.Collections.ICollection.Count {
      get { return Count; }
    }

    public void Add(object key, object value) {
      // Arguments of the wrong type throw InvalidCastException from these casts, here and in the
      // other object-based members.
      this.Add((TKey)key, (TValue)value);
    }

    public bool Contains(object key) {
      return this.ContainsKey((TKey)key);
    }

    System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator() {
      return keyValueDic.GetEnumerator();
    }

    System.Collections.ICollection System.Collections.IDictionary.Keys {
      get { return keyValueDic.Keys; }
    }

    public void Remove(object key) {
      this.Remove((TKey)key);
    }

    System.Collections.ICollection System.Collections.IDictionary.Values {
      get { return keyValueDic.Values; }
    }

    public object this[object key] {
      get { return this[(TKey)key]; }
      set { this[(TKey)key] = (TValue)value; }
    }

    System.Collections.Generic.ICollection<TKey> System.Collections.Generic.IDictionary<TKey,TValue>.Keys {
      get { return keyValueDic.Keys; }
    }

    bool System.Collections.Generic.IDictionary<TKey,TValue>.Remove(TKey key) {
      return this.Remove(key);
    }

    public bool TryGetValue(TKey key, out TValue value) {
      // These give non-throwing lookups in each direction: TryGetValue searches by key and
      // TryGetKey by value. Both leave the out parameter at its default when nothing is found.
      return keyValueDic.TryGetValue(key, out value);
    }

    public bool TryGetKey(TValue value, out TKey key) {
      return valueKeyDic.TryGetValue(value, out key);
    }

    System.Collections.Generic.ICollection<TValue> System.Collections.Generic.IDictionary<TKey,TValue>.Values {
      get { return keyValueDic.Values; }
    }
  }
}
