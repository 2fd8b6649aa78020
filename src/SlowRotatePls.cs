/*
 * Spins the object about the world Y axis at two degrees per second.
 */
using UnityEngine;

public class SlowRotatePls : MonoBehaviour {
    
    void Start() {
        
    }
    void Update() {
        transform.eulerAngles += Vector3.up*Time.deltaTime*2.0f;
    }
}
