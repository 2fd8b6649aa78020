/*
 * Dims this Light by a fixed step each frame until intensity drops below -0.1; from 1 that takes
 * about 27 frames.
 */
using UnityEngine;
using System.Collections;

public class FadeLightPls : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
        while (GetComponent<Light>().intensity > -0.1f)
        {
            GetComponent<Light>().intensity -= 0.040833335f;
            yield return null;
        }
        yield return null;
	}	
}
