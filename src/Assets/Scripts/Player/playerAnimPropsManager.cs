/*
 * Drives the reload props. The active slot's magazine is hidden while a hand-held copy is shown, a
 * physics copy is dropped, and then the magazine swaps back, with a clip at each swap. A
 * curSlotNumber of 1 selects slot1, and any other value selects slot2.
 */
using UnityEngine;

public class playerAnimPropsManager : MonoBehaviour
{
    public PlayerController player;
    public GameObject fakeMagInHand;
    public AudioClip magOut, magIn; 

    public void takeMagToHand()
    {
        Debug.Log("TAKING MAG TO HAND");
        (player.curSlotNumber == 1 ? player.slot1 : player.slot2).mag.SetActive(false);
        fakeMagInHand.SetActive(true);
        AudioSource.PlayClipAtPoint(magOut, transform.position);
    }

    public void dropMagInHand()
    {
        // The clone spawns at the hand magazine's pose and falls under an added Rigidbody. Its
        // first child gets a convex MeshCollider so it can collide while moving, and it is removed
        // after 10 s. The hand copy stays shown until reloadMag.
        GameObject _fakeMag = Instantiate(fakeMagInHand,fakeMagInHand.transform.position,fakeMagInHand.transform.rotation);
        _fakeMag.AddComponent<Rigidbody>();
        _fakeMag.transform.GetChild(0).gameObject.AddComponent<MeshCollider>().convex=true;
        Destroy(_fakeMag,10);
    }

    public void reloadMag()
    {
        fakeMagInHand.SetActive(false);
        (player.curSlotNumber == 1 ? player.slot1 : player.slot2).mag.SetActive(true);
        AudioSource.PlayClipAtPoint(magIn, transform.position);
    }

    public void changeWeapon()
    {
        player.changeWeapon();
    }
}
