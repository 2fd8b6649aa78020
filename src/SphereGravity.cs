/*
 * Replaces Unity gravity with a pull toward the object tagged Planet. It can also keep the body's
 * up axis turned away from the planet's centre.
 */
using UnityEngine;

public class SphereGravity : MonoBehaviour {

    GameObject Planet;
    Rigidbody rig;
    public bool LockRotation;
    void Start() {
        Planet = GameObject.FindGameObjectWithTag("Planet");
        rig = GetComponent<Rigidbody>();
        if (Planet != null) rig.useGravity = false;
    }
    void FixedUpdate() {
        if (Planet != null) {
            // Physics.gravity.y is negative by default, so the force points at the planet. Scaling
            // by mass gives every body the same acceleration.
            rig.AddForce((transform.position - Planet.transform.position).normalized * Physics.gravity.y * rig.mass);
            if (LockRotation) {
                Vector3 correctDir = (transform.position - Planet.transform.position).normalized;
                Vector3 up = transform.up;
                Quaternion newrot = Quaternion.FromToRotation(up, correctDir) * transform.rotation;
                // Turns halfway toward the outward-facing orientation each physics step.
                transform.rotation = Quaternion.Slerp(transform.rotation, newrot, 0.5f);
            }
        }
    }
}
