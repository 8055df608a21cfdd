using System;
using System.Collections.Generic;

/// <summary>
/// A dictionary that can be a serialized field (filled in the inspector or by the scene).
/// A missing key throws KeyNotFoundException.
/// </summary>
[Serializable]
public class GenericDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
