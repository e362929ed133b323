/*
 * Finds pickups near the player each frame and lists them on a shared loot panel. Update
 * sphere-casts against mask, fills one list with weapon pickups and one with loot, and redraws the
 * panel. Panel rows show the weapons first and then the loot. The buttons wired in Start pass
 * their row index to collectLoot, which maps the index back through the same order. Start requires
 * a ControlCanvas in the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
public class playerInteractorer : MonoBehaviour
{
    public PlayerController player;
    public Vector3 offset;
    public LayerMask mask;
    public Color gizmoColor = Color.magenta;

    public float checkRadius = 1;
    [Header("LOOTS UX")]
    private GameObject lootPanelToggleBtn;
    private RectTransform lootPanel;
    
    private bool showPanel = true;
    /// <summary>
    /// Both lists are replaced every Update, so a button press acts on the entries from the latest
    /// frame, which match the rows on screen.
    /// </summary>
    List<pickupObject> lootsAround = new List<pickupObject>();
    List<weaponPickup> weaponsAround = new List<weaponPickup>();

    void Start()
    {
        ControlCanvas controlCanvas = FindObjectOfType<ControlCanvas>();
        lootPanel = controlCanvas.lootPanel;
        lootPanelToggleBtn = controlCanvas.lootPanelToggler;
        lootPanelToggleBtn.GetComponent<Button>().onClick.AddListener(togglePanel);
        for(int i=0; i<lootPanel.GetChild(0).GetComponentsInChildren<Button>().Length; i++)
        {
            Button btn = lootPanel.GetChild(0).GetComponentsInChildren<Button>()[i];
            
            // Each listener captures its own copy of the index. Capturing i directly would give
            // every button the loop's final value.
            int _i = i;
            
            btn.onClick.AddListener(()=>{collectLoot(_i);});
        }
    }

 

    /// <summary>
    /// Indices below weaponsAround.Count are weapons, and the rest are loot offset by that count.
    /// For example, with 2 weapons and 3 loots, id 3 picks loot 1. The picked object is destroyed,
    /// so later casts no longer find it.
    /// </summary>
    void collectLoot(int id)
    {
        if (id > weaponsAround.Count-1)
        {
            player.pickupLoot(lootsAround[id-weaponsAround.Count].item,lootsAround[id-weaponsAround.Count].count);
            AudioSource.PlayClipAtPoint(lootsAround[id-weaponsAround.Count].item.pickupSFX, transform.position);
            Destroy(lootsAround[id-weaponsAround.Count].gameObject);
        }
        else
        {
            AudioSource.PlayClipAtPoint(weaponsAround[id].gun.pickupSFX, transform.position);
            
            player.pickupWeapon(weaponsAround[id].gun);
            Destroy(weaponsAround[id].gameObject);
        }

        

 
    }

    void Update()
    {
        // The sphere of radius checkRadius starts at position+offset and sweeps upward by
        // checkRadius.
        RaycastHit[] hits = Physics.SphereCastAll(new Ray(transform.position + offset, Vector3.up),checkRadius,checkRadius,mask);
        lootsAround = new List<pickupObject>();
        weaponsAround = new List<weaponPickup>();
        for (int i = 0; i < hits.Length; i++)
        {
            // An object with both components is listed twice, once in each list.
            if (hits[i].transform.GetComponent<pickupObject>() != null)
            {
                pickupObject obj = hits[i].transform.GetComponent<pickupObject>();
                lootsAround.Add(obj);

            }
            if (hits[i].transform.GetComponent<weaponPickup>() != null)
            {
                weaponPickup obj = hits[i].transform.GetComponent<weaponPickup>();
                weaponsAround.Add(obj);

            }
        }
        updateLootPanel(lootsAround,weaponsAround);

    }

    public void updateLootPanel(List<pickupObject> loots,List<weaponPickup> weapons)
    {
        
        lootPanelToggleBtn.SetActive((loots.Count>0)||(weapons.Count>0));

        if (showPanel == true)
        {
            if ((loots.Count > 0)||(weapons.Count>0))
            {
                lootPanel.gameObject.SetActive(true);
                // The height is 40 plus 120 per row, so 1 weapon and 2 loots give 400.
                lootPanel.sizeDelta = new Vector2(lootPanel.sizeDelta.x, 40 + 120 * (loots.Count + weapons.Count));

                for (int i = 0; i <weapons.Count; i++)
                {
                    // The panel's first child must have at least one row child per entry, or
                    // GetChild throws.
                    GameObject b = lootPanel.GetChild(0).GetChild(i).gameObject;
                    b.SetActive(true);
                    b.transform.GetChild(0).GetComponent<Image>().sprite = weapons[i].gun.UIimg;
                    b.transform.GetChild(1).GetComponent<Text>().text = weapons[i].gun.Name;
                    // Weapon rows show no count.
                    b.transform.GetChild(2).GetComponent<Text>().text = "";
                }

                for (int i = weapons.Count; i < loots.Count+weapons.Count; i++)
                {
                    GameObject b = lootPanel.GetChild(0).GetChild(i).gameObject;
                    b.SetActive(true);
                    b.transform.GetChild(0).GetComponent<Image>().sprite = loots[i-weapons.Count].item.imgToShow;
                    b.transform.GetChild(1).GetComponent<Text>().text = loots[i-weapons.Count].item.name;
                    b.transform.GetChild(2).GetComponent<Text>().text = loots[i-weapons.Count].count.ToString();
                }

                // Rows left over from a longer earlier list are hidden.
                for (int i = loots.Count + weapons.Count; i < lootPanel.GetChild(0).childCount; i++)
                {
                    lootPanel.GetChild(0).GetChild(i).gameObject.SetActive(false);
                }

                return;
            }
        }
        // Reached when the panel is toggled off or nothing is nearby.
        lootPanel.gameObject.SetActive(false);
    }

    void togglePanel()
    {
        showPanel = !showPanel;

    }

    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawWireSphere(transform.position+offset, checkRadius);
    }

}
