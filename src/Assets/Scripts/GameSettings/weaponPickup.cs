/*
 * Tags a scene object as a pickable weapon carrying its GunData.
 */
using UnityEngine;

public class weaponPickup : MonoBehaviour
{
    public GunData gun;
}
