/*
 * Editor-created asset of fixed settings for one gun: its icons and sounds, the PickupItem used as
 * its ammo, and its firing, recoil and damage figures.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Gun", menuName = "ScriptableObjects/Gun", order = 1)]
public class GunData : ScriptableObject {
	public Sprite flatIcon;
    public Sprite UIimg;
    public int gunId;
    public string Name;
    public PickupItem ammoType;
    public int roundsPerMag;
    /// <summary>
    /// These initialisers are only starting values for newly created assets.
    /// </summary>
    public float shootingRange = 300;
    public float fireRate;
    public float verticalRecoil = 1;
    public float horizontalRecoil = 2;
    public AudioClip fireSFX;
    public AudioClip pickupSFX;
    public AnimationType animType;
    public GameObject lootPrefab;
    public float damage;
}
