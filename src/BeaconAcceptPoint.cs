/*
 * Takes in a beacon once it is parented under this object. It snaps the beacon one unit above,
 * sinks it to one unit below, destroys it, and only then accepts another.
 */
using UnityEngine;
using System.Collections;

public class BeaconAcceptPoint : MonoBehaviour {

    private bool AcceptedBeacon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(transform.childCount > 0 && !AcceptedBeacon)
        {
            StartCoroutine(AcceptBeacon());
            AcceptedBeacon = true;
        }

	}

    private IEnumerator AcceptBeacon()
    {
        Transform Beacon = transform.GetChild(0);

        Beacon.position = transform.position + transform.up;
        Beacon.GetChild(0).transform.localPosition = Vector3.zero;
        Beacon.GetChild(0).transform.localRotation = Quaternion.identity;
        Beacon.rotation = transform.rotation;
        // Untagging keeps the sinking beacon out of searches for the "Beacon" tag.
        Beacon.tag = "Untagged";

        // At 0.01 units per frame, the two-unit drop takes about 200 frames.
        while (Vector3.Distance(Beacon.position, transform.position - transform.up) > 0.1f)
        {
            Beacon.position = Vector3.MoveTowards(Beacon.position, transform.position - transform.up, 0.01f);
            yield return null;
        }

        Destroy(Beacon.gameObject);
        
        // Destroy takes effect at frame end, so this wait keeps Update from taking the same child
        // again.
        yield return null;
        AcceptedBeacon = false;
    }
}
