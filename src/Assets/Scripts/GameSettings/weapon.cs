/*
 * weaponsListItem wraps a GunData for serialized lists. weapon tracks its own firing cooldown, and
 * FireFx plays one shot's effects when the magazine is not empty: sound, muzzle flash, camera
 * recoil, a hit decal and OnFire. FireFx does not read readyToFire; it fires whenever roundsInMag
 * > 0.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class weaponsListItem 
{
    public GunData gun;

    public weaponsListItem(GunData _gun)
    {
        gun = _gun;
    }
}

public class weapon : MonoBehaviour
{
    public GunData gunData;
    public GameObject muzzleFlash;
    public GameObject mag;
    public Transform firingPosition;
    public AudioSource audioSource;
    public GameObject decal;

    public bool readyToFire = false;
    private float fireBreakTimer = 0;

    [Header("Shooter Properties")]
    public LayerMask mask;
    public int roundsInMag;
    public UnityEvent OnFire;
    public Transform weaponInBack;

    // Start is called before the first frame update
    void Start()
    {
        muzzleFlash.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // fireRate is the number of seconds between shots. The timer counts up each frame, and
        // readyToFire turns true once it reaches fireRate, for example about 0.1 s after a shot
        // with fireRate 0.1, because FireFx resets it to 0.
        if (fireBreakTimer < gunData.fireRate)
        {
            fireBreakTimer += Time.deltaTime;
            readyToFire = false;
        }
        else
        {
            readyToFire = true;
        }

    }

    public void FireFx(RaycastHit hit)
    {
        if (roundsInMag > 0)
        {
            audioSource.PlayOneShot(gunData.fireSFX);
            fireBreakTimer = 0;
            StopCoroutine(FireMuzzleFlash());
            StartCoroutine(FireMuzzleFlash());

            CinemachineFreeLook[] cams = FindObjectsOfType<CinemachineFreeLook>();
            foreach (var cam in cams)
            {
                // Every FreeLook camera in the scene kicks down by a random amount up to
                // verticalRecoil. It also kicks sideways by up to horizontalRecoil, to the right
                // for rolls 51–99 (49%) and to the left otherwise.
                cam.m_YAxis.Value -= Random.Range(0f, gunData.verticalRecoil);
                if (Random.Range(0, 100) > 50)
                    cam.m_XAxis.Value += Random.Range(0f, gunData.horizontalRecoil);
                else
                    cam.m_XAxis.Value -= Random.Range(0f, gunData.horizontalRecoil);
            }



            if (hit.collider != null)
            {
                Debug.Log("SHOOT : " + hit.collider.name);
                // The decal's up axis is turned to match the surface normal at the hit point.
                Instantiate(decal, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));

            }
            OnFire.Invoke();
            roundsInMag--;
        }

    }

    IEnumerator FireMuzzleFlash()
    {
        muzzleFlash.SetActive(true);
        // The flash stays visible for 0.1 s.
        yield return new WaitForSeconds(0.1f);
        muzzleFlash.SetActive(false);
    }


}
