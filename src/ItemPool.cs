/*
 * ScriptableObject asset listing every item; entry 0 serves as the empty slot item.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemPool")]
public class ItemPool : ScriptableObject
{
    [SerializeField]
    public Item[] itemIndex;
}
