/*
 * Sends a projectile forward with one force on spawn; on its first non-trigger contact it detaches
 * its particle and light children so they outlive it, places the light off the hit surface,
 * damages Enemy-tagged targets through ZombieScript and destroys itself.
 */
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
    public int Damage = 1;
    public GameObject Particles;
    public GameObject Lights;
    public LayerMask layermask;
    public AudioClip clip;
    public AudioClip clip2;

    void Start()
    {
        GetComponent<Rigidbody>().AddForce(transform.forward * 1500);
        GetComponent<AudioSource>().pitch += Random.Range(-0.1f, 0.1f);
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
    void OnTriggerEnter(Collider col)
    {
        // Trigger volumes are passed through without effects or destruction.
        if(col.isTrigger)
        {
            return;
        }
        Lights.GetComponent<AudioSource>().pitch += Random.Range(-0.1f, 0.1f);
        Lights.GetComponent<AudioSource>().PlayOneShot(clip2);
        RaycastHit hit = new RaycastHit();
        // Casts from one unit behind along the flight path, up to 4 units, to find the surface
        // normal at the impact.
        Physics.Raycast(transform.position - transform.forward, transform.forward, out hit, 4, layermask);
        Particles.transform.parent = null;
        Lights.transform.parent = null;
        if (hit.collider != null)
        {
            // The light sits a third of a unit off the surface, or a third of a unit up when the
            // ray missed.
            Lights.transform.position += hit.normal.normalized /3;
        }
        else
        {
            Lights.transform.position += Vector3.up /3;
        }
        Lights.AddComponent<FadeLightPls>();
        Particles.SetActive(true);
        // Both detached effects are removed 1.25 seconds later, after the projectile itself is
        // gone.
        Destroy(Particles, 1.25f);
        Destroy(Lights, 1.25f);
        if (col.tag == "Enemy")
        {
            col.GetComponent<ZombieScript>().TakeDamage(Damage);
        }
        Destroy(gameObject);
    }
}
