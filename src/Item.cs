/*
 * Holds an inventory item's name, a world position and the prefab that spawns it.
 */
using System;
using UnityEngine;

public class Item : IEquatable<Item> {

    protected string itemName;
    protected Vector3 itemPosition;
    protected GameObject itemPrefab;

    public Item(string itemName, Vector3 itemPosition, GameObject itemPrefab)
    {
        this.itemName = itemName;
        this.itemPosition = itemPosition;
        this.itemPrefab = itemPrefab;
    }

    public string GetName()
    {
        return itemName;
    }

    public Vector3 GetPosition()
    {
        return itemPosition;
    }

    public GameObject GetPrefab()
    {
        return itemPrefab;
    }

    public void SetPosition(Vector3 itemPosition)
    {
        this.itemPosition = itemPosition;
    }

    /// <summary>
    /// Two items are equal whenever their names match. Position and prefab are ignored, so an item
    /// with a new position still matches the old one.
    /// </summary>
    public bool Equals(Item item)
    {
        return String.Equals(itemName, item.GetName());
    }
}
