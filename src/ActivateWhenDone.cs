/*
 * Hides this Text at start and shows it once ScoreManager counts exactly five beacons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivateWhenDone : MonoBehaviour {

	void Start () {
        GetComponent<Text>().enabled = false;
	}
	
	void Update () {
        if(ScoreManager.instance.BeaconsGotten == 5)
            GetComponent<Text>().enabled = true;
    }
}
