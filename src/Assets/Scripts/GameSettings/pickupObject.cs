/*
 * Tags a scene object as loot holding an item and a count, and lootsListItem pairs the same two
 * values for lists.
 */
using UnityEngine;

[System.Serializable]
public class lootsListItem
{
    public PickupItem item;
    public int count;
    public lootsListItem(PickupItem _item,int _count)
    {
        item = _item;
        count = _count;
    }
}

public class pickupObject : MonoBehaviour
{
    public PickupItem item;
    public int count = 1;
}
