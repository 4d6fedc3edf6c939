/*
 * Per-item data; ItemRegeneration clears block when it restores the item.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour
{
    public int scores;
    public bool block;
    public string soundOnHit;
    public ItemType itemType;
}
