/*
 * Adds to Item the scene index an item belongs to. OldPickupable compares this index with the
 * loaded level and rewrites it when the item is carried between scenes.
 */
using UnityEngine;

public class PickupableItem : Item
{
    int level;

    public PickupableItem(string itemName, Vector3 itemPosition, GameObject itemPrefab, int level) : base(itemName, itemPosition, itemPrefab)
    {
        this.level = level;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int level)
    {
        this.level = level;
    }
}
