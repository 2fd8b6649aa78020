/*
 * Keeps one indicator per target to point the player toward beacons or the finish. Each spawn
 * method replaces the old indicators with one per tagged object. Update then keeps each indicator
 * near the camera on the line to its target, facing the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class IndicatorScript : MonoBehaviour {

    public static IndicatorScript instance;
    public GameObject IndicatorPrefab;
    public List<GameObject> Indicators = new List<GameObject>();
    public bool Beacons;
    private GameObject[] activebeacons;

	// Use this for initialization
	void Awake () {
        instance = this;
        Debug.Log("wat");
    }

    public void SpawnBeaconIndicators()
    {
        if(Indicators.Count > 0)
        {
            for(int i = 0; i < Indicators.Count; i++)
            {
                Destroy(Indicators[i]);
            }
            // Destroy waits until frame end, but clearing the list now keeps old entries out of
            // the new index mapping.
            Indicators.Clear();
        }
        Beacons = true;
        // Indicators[i] follows activebeacons[i], so both lists must keep the same order.
        activebeacons = GameObject.FindGameObjectsWithTag("Beacon");
        foreach (GameObject g in activebeacons)
        {
            GameObject spawn = Instantiate(IndicatorPrefab);
            spawn.transform.parent = transform;
            Indicators.Add(spawn);
            if (g.activeSelf)
            {
                Debug.Log("BeaconActive");
            }
        }

        
    }

    public void SpawnFinishIndicator()
    {
        if (Indicators.Count > 0)
        {
            for (int i = 0; i < Indicators.Count; i++)
            {
                Destroy(Indicators[i]);
            }
            Indicators.Clear();
        }
        Beacons = true;
        activebeacons = GameObject.FindGameObjectsWithTag("Finish");
        foreach (GameObject g in activebeacons)
        {
            GameObject spawn = Instantiate(IndicatorPrefab);
            spawn.transform.parent = transform;
            Indicators.Add(spawn);
            if (g.activeSelf)
            {
                Debug.Log("BeaconActive");
            }
        }
    }

    // Update is called once per frame
    void Update () {
	    if(Beacons)
        {
            for (int i = 0; i < activebeacons.Length; i++)
            {
                if(Indicators[i] == null)
                {
                    // A destroyed indicator stops placement for this frame, so later indicators
                    // stay where they were.
                    return;
                }
                else
                {
                    // The indicator sits 1% of the way from the camera to its target: a camera at
                    // the origin and a target at (100,0,0) give (1,0,0).
                    Indicators[i].transform.position = CameraScript.instance.transform.position - (CameraScript.instance.transform.position - activebeacons[i].transform.position) * 0.01f;
                    Indicators[i].transform.LookAt(CameraScript.instance.transform);
                }
                
            }
        }
	}
}
