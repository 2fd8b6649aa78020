using UnityEngine;

/// <summary>
/// Marker only: ZombieScript.SpawnNew uses these objects' positions as spawn points.
/// </summary>
public class ZombieSpawn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
