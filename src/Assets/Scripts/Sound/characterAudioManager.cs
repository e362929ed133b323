/*
 * Plays one randomly chosen footstep clip through the required AudioSource. The exclusive upper
 * bound keeps the index within the array.
 */
using System;
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class characterAudioManager : MonoBehaviour
{
    [SerializeField]public AudioClip[] footSteps;

    public void playFootStep(AnimationEvent e)
    {
        Debug.Log("FOOTSTEP");
        GetComponent<AudioSource>().PlayOneShot(footSteps[UnityEngine.Random.Range(0, footSteps.Length)]);
    }
}
