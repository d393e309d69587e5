/*
 * A Dictionary that Unity can serialize. It copies its pairs into two parallel lists before saving
 * and rebuilds itself from those lists after loading.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys = new List<TKey>();

    [SerializeField]
    private List<TValue> values = new List<TValue>();

    public void OnBeforeSerialize()
    {
        keys.Clear();
        values.Clear();

        foreach (KeyValuePair<TKey, TValue> kvp in this)
        {
            keys.Add(kvp.Key);
            values.Add(kvp.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        this.Clear();

        // Keys and values are paired by index, so unequal counts mean the pairing is lost and
        // loading fails.
        if (keys.Count != values.Count)
            throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));

        // A key that appears twice in the list makes Add throw.
        for (int i = 0; i < keys.Count; i++)
            this.Add(keys[i], values[i]);
    }
}
