/*
 * Forwards on-screen control presses to the local player's PlayerController and switches
 * weapon-slot highlights and gun controls on or off. Update finds the player, and the forwarding
 * methods (jump, aim, shoot, reload, crouch, changeSlot) need that player to be set before any
 * button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlCanvas : MonoBehaviour {

    public PlayerController player;
    public Text debugTxt;
    public GameObject lootPanelToggler;
    public GameObject[] gunControls;
    public GameObject weaponSlot1Selected;
    public GameObject weaponSlot2Selected;
    public Image weapon1Img;
    public Image weapon2Img;
    public RectTransform lootPanel;
    public Inventory inventory;

    // Update is called once per frame
    void Update() {
        // Keeps the first PlayerController whose isLocalPlayer is set. If none exists yet, the
        // search runs again next frame until one appears.
        if (player == null) {
            var players = FindObjectsOfType<PlayerController>();
            foreach (var p in players) {
                if (p.isLocalPlayer) {
                    player = p;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Each select method leaves at most one slot highlight active.
    /// </summary>
    public void selectWeaponSlot1() {
        weaponSlot1Selected.SetActive(true);
        weaponSlot2Selected.SetActive(false);
    }
    public void selectWeaponSlot2() {
        weaponSlot1Selected.SetActive(false);
        weaponSlot2Selected.SetActive(true);
    }
    public void clearSelectedWeapon() {
        weaponSlot1Selected.SetActive(false);
        weaponSlot2Selected.SetActive(false);
    }

    public void toggleGunControls(bool value) {
        foreach (var gc in gunControls) {
            gc.SetActive(value);
        }
    }

    public void jump() {
        player.jump();
    }

    public void onAimBtnClicked() {
        player.aimBtnClicked();
    }

    public void onShootBtnClicked() {
        player.shootBtnClicked();
    }

    public void onShootBtnUp() {
        player.shootBtnUp();
    }

    public void reload() {
        player.reload();
    }

    public void crouch() {
        player.toggleCrouch();
    }

    public void changeSlot(int id) {
        player.changeSlot(id);
    }

}
