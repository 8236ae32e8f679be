/*
 * Holds game progress in static fields, which survive scene loads and are shared by every
 * component that reads or sets them. Flags record what is taken, opened, visited or freed. Lists
 * keep items and box names. Reset puts every field back to its starting value.
 */
using System.Collections.Generic;
using UnityEngine;
public static class State
{
    public static bool showingModalWindow = false;
    public static bool hammerTaken = false;

    public static bool snakeAdded = false;

    public static bool bearZoneKeyTaken = false;
    public static bool bearAdded = false;

    public static bool wallBroken = false;
    public static bool warehouseDoorOpen = false;
    public static List<string> warehouseBoxes = new List<string>();

    public static bool bearHasABox = false;
    /// <summary>
    /// Counts all boxes thrown so far. ThrowZone also uses it as the index of the next marker child
    /// to light.
    /// </summary>
    public static int boxesThrown = 0;
    public static bool rhinoFreed = false;

    public static ZookeeperFixedState zookeeperFixedState = new ZookeeperFixedState(new Vector3(88, 25, 10), 0);

    /// <summary>
    /// Entries are found by Equals and then accessed by index, as OldPickupable does.
    /// </summary>
    public static List<PickupableItem> pickupableItems = new List<PickupableItem>();

    public static List<Item> items = new List<Item>();

    public static bool monkeyZoneFirstEscape = false;
    public static bool snakeVisited = false;
    public static bool bearVisited = false;
    public static bool rhinoVisited = false;

    /// <summary>
    /// Each assignment here has to match its initializer above, or a reset game will start in a
    /// different state than a fresh one.
    /// </summary>
    public static void Reset()
    {
        showingModalWindow = false;
        hammerTaken = false;
        snakeAdded = false;
        bearZoneKeyTaken = false;
        bearAdded = false;
        wallBroken = false;
        warehouseDoorOpen = false;
        // New lists are created instead of clearing the old ones, so any index taken from the old
        // pickupableItems no longer points at a matching entry.
        warehouseBoxes = new List<string>();
        bearHasABox = false;
        boxesThrown = 0;
        rhinoFreed = false;
        zookeeperFixedState = new ZookeeperFixedState(new Vector3(88, 25, 10), 0);
        pickupableItems = new List<PickupableItem>();
        items = new List<Item>();
        monkeyZoneFirstEscape = false;
        snakeVisited = false;
        bearVisited = false;
        rhinoVisited = false;
    }
}
