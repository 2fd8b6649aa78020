/*
 * Plays the Step clip on the parent AudioSource at a random pitch from 0.9 to 1.1.
 */
using UnityEngine;

public class FootstepScript : MonoBehaviour {
    public AudioClip Step;

	public void DoStep () {
        GetComponentInParent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
        GetComponentInParent<AudioSource>().PlayOneShot(Step);
	}
	
}
