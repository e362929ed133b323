/*
 * Editor-created asset giving a loot item's icon, pickup sound and display name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/LootItem", order = 1)]
public class PickupItem : ScriptableObject {
	public Sprite imgToShow;
	public AudioClip pickupSFX;
	public string name;
}
