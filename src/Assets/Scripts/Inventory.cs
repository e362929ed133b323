/*
 * Shows loot entries in a fixed pool of prebuilt UI rows. Entries with a non-null item and a
 * positive count fill rows in order, the panel height is resized to fit, and the remaining rows
 * are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour {

    public GameObject inventory;
    public float heightPerItem = 120;
    public float paddingsHeight = 40;
    public RectTransform itemsParent;
    public GameObject[] items;

    public void updateInventory(List<lootsListItem> list) {
        // All list entries are counted here, including ones that will be skipped, so a list longer
        // than the pool is rejected and nothing changes.
        if (items.Length < list.Count) {
            Debug.LogError("Not enough listItems in inventory to show!!!");
            return;
        }
        // Update the ones exist
        int updatedCount = 0;
        for (int li = 0; li < list.Count; li++) {
            if (list[li] != null && list[li].item != null && list[li].count > 0) {
                items[updatedCount].SetActive(true);
                // Each row needs its children in this order: icon image, name text, count text.
                items[updatedCount].transform.GetChild(0).GetComponent<Image>().sprite = list[li].item.imgToShow;
                items[updatedCount].transform.GetChild(1).GetComponent<Text>().text = list[li].item.name;
                items[updatedCount].transform.GetChild(2).GetComponent<Text>().text = list[li].count.ToString();
                updatedCount++;
            }
        }
        // Update the background size
        itemsParent.sizeDelta = new Vector2(itemsParent.sizeDelta.x, paddingsHeight + heightPerItem * updatedCount);
        // Remove the unused items
        for (int ui = updatedCount; ui < items.Length; ui++) {
            items[ui].SetActive(false);
        }
    }

    public void toggle() {
        gameObject.SetActive(!gameObject.activeSelf);
    }

}
