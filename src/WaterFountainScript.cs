/*
 * Looks up its item by itemNameID in Awake and, each frame, writes the water level under an [LMB]
 * prompt.
 */
using UnityEngine;
using TMPro;

public class WaterFountainScript : MonoBehaviour
{
    public ItemManager itemManager;
    public Transform player; 
    public string itemNameID;
    public Item item;
    public int water;
    public int maxWater;
    public TMP_Text waterText;

    public void Awake()
    {
        item = itemManager.GetItem(itemNameID);
    }

    private void Update()
    {
        if (waterText != null)
        {
            // With water 3 and maxWater 5, the box shows '[LMB]' above '3/5'.
            waterText.text = $"[LMB]\n{water + "/" + maxWater}";
        }
    }

} 
