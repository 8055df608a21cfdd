/*
 * Holds the serializable data for one inventory item, edited in the Inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item // Objects held in the inventory
{
    [Header("Identifier")]
    public string itemName;
    public Sprite itemSprite;
    /// <summary>
    /// Slot code treats an empty nameID as an empty slot.
    /// </summary>
    public string nameID;

    [Header("Stack")]
    public int itemStack;
    public int maxItemStack;

    [Header("Item Values")]
    public int itemInt;
    public float itemFloat;

    [Header("Durability")]
    public bool hasDurability;
    public float itemDurabilityAmount;

    [Header("Harry")]
    public bool changesInHarryMode;
    public string harryNameID;

    [Header("Misc.")]
    public bool cannotBeStored;
    public bool cannotBeDropped;
    public int daveShopCost;
}
