/*
 * Shows a pickup's item sprite. In Awake, and again in the editor on validation, it looks up the
 * item by name through the scene's ItemManager. SetItem can instead copy a given Item when it is
 * told to inherit one.
 */
using System;
using NaughtyAttributes;
using UnityEngine;

public class PickupScript : MonoBehaviour
{
    private void Awake()
    {
        this.itemManager = UnityEngine.Object.FindObjectOfType<ItemManager>();
        this.SetItem(this.itemNameID, false, null);
    }

    public void SetItem(string nameID, bool inheritItemData = false, Item itemToCopy = null)
    {
        if (!inheritItemData)
        {
            // With no ItemManager in the scene, the item is set to null.
            this.item = ((this.itemManager != null) ? this.itemManager.GetItem(nameID) : null);
        }
        else
        {
            this.item = itemToCopy;
        }
        this.itemNameID = nameID;
        this.spriteRend.sprite = this.item.itemSprite;
    }

	public Sprite VisualSprite
	{
		get
		{
			Item item = this.item;
			if (item == null)
			{
				return null;
			}
			return item.itemSprite;
		}
	}

    private void OnValidate()
    {
        this.itemManager = UnityEngine.Object.FindObjectOfType<ItemManager>();
        if (this.itemManager == null)
        {
            return;
        }
        this.SetItem(this.itemNameID, false, null);
        // Refreshes the sprite again shortly afterwards through VisualSprite, which returns null
        // when there is no item.
        base.Invoke("UpdateSprite", 0.05f);
    }

    public void UpdateSprite()
    {
        this.spriteRend.sprite = this.VisualSprite;
    }

    private ItemManager itemManager;

    public string itemNameID;

    public Item item;

    public SpriteRenderer spriteRend;
}
