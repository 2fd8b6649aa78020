/*
 * Drives a zombie that idles with a random facing, helmet and trigger radius until the player
 * enters its sphere trigger or hits it. It then chases that target, wakes nearby zombies, lunges
 * at random intervals and hurts the player on sustained contact. Two self-restarting coroutines,
 * begun in Start, run lunges and idle sounds. Use2 chooses which of each pair of clip arrays every
 * sound comes from. At zero Health it counts a kill, adds 50 score, spawns two clones at random
 * ZombieSpawn points and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieScript : MonoBehaviour {

    public int Health = 3;

    public GameObject graphics;
    Animator anim;
    public Transform target;
    Rigidbody rig;

    public LayerMask layermask;
    bool Jumping;
    bool Lunging;

    public Mesh Helmet1;
    public Mesh Helmet2;
    public GameObject Helmet;

    Vector3 Startpos;

    public int Use2 = 0;
    public AudioClip[] AttackClips1;
    public AudioClip[] AttackClips2;
    public AudioClip[] WakeupClips1;
    public AudioClip[] WakeupClips2;
    public AudioClip[] IdleClips1;
    public AudioClip[] IdleClips2;
    public AudioClip[] HitClips1;
    public AudioClip[] HitClips2;
    public AudioClip[] DeathClips1;
    public AudioClip[] DeathClips2;

    AudioSource source;
    void Awake() {
        Startpos = transform.position;
        source = GetComponent<AudioSource>();
        HasSphereGravity = GetComponent<SphereGravity>() != null;
    }
	void Start () {
        // Integer Random.Range excludes the upper bound, so this gives 0 or 1.
        Use2 = Random.Range(0, 2);
        anim = GetComponentInChildren<Animator>();
        rig = GetComponent<Rigidbody>();
        Helmet.GetComponent<MeshFilter>().mesh = Random.Range(0.0f, 1.0f) > 0.5f? Helmet1:Helmet2;
        // This sphere collider is the wake-up trigger, and its radius also scales alert reach (×6
        // in SetTarget, ×10 in OnTriggerStay).
        GetComponent<SphereCollider>().radius = Random.Range(4.0f, 10.0f);
        Vector3 dir = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
        graphics.transform.LookAt(graphics.transform.position + dir);
        StartCoroutine(Lunge());
        StartCoroutine(PlayRandomIdle());
	}
    public void TakeDamage(int dmg) {
        Health -= dmg;
        // A hit wakes the zombie even outside its trigger; a PlayerScript must exist in the scene.
        if (target == null) SetTarget(FindObjectOfType<PlayerScript>().transform);
        if (Health<=0) {
            PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);
            SpawnNew();
            ScoreManager.instance.Score += 50;
            // Destroy takes effect at the end of the frame, so the lines below still run and read
            // this transform. PlayClipAtPoint plays on its own temporary source, so the sound
            // outlives this object.
            Destroy(gameObject);
            if (Use2 == 1)
                AudioSource.PlayClipAtPoint(DeathClips2[Random.Range(0, DeathClips2.Length)], transform.position);
            else
                AudioSource.PlayClipAtPoint(DeathClips1[Random.Range(0, DeathClips1.Length)], transform.position);

        }
        else {
            if (Use2 == 1)
                source.PlayOneShot(HitClips2[Random.Range(0, HitClips2.Length)]);
            else
                source.PlayOneShot(HitClips1[Random.Range(0, HitClips1.Length)]);
        }
    }
    public void SpawnNew() {
        // Needs at least one ZombieSpawn in the scene.
        ZombieSpawn[] spawns = FindObjectsOfType<ZombieSpawn>();
        Vector3 pos = spawns[Random.Range(0,spawns.Length)].transform.position;
        // The clone copies this zombie's serialized fields, including its spent Health, which is
        // why Health is reset to 3 below.
        GameObject obj = (GameObject)Instantiate(gameObject, pos, Quaternion.identity);
        obj.SetActive(true);
        // With a target already set, the clone takes it directly and stands up without SetTarget,
        // so no alert spreads from it.
        if (target != null) {
            obj.GetComponent<ZombieScript>().target = target;
            obj.GetComponentInChildren<Animator>().SetTrigger("StandUp");
            obj.GetComponent<SphereCollider>().enabled = false;
        }
        else {
            obj.GetComponent<ZombieScript>().SetTarget(FindObjectOfType<PlayerScript>().transform);
        }
        obj.GetComponent<ZombieScript>().Health = 3;

        pos = spawns[Random.Range(0, spawns.Length)].transform.position;
        obj = (GameObject)Instantiate(gameObject, pos, Quaternion.identity);
        obj.SetActive(true);
        if (target != null) {
            obj.GetComponent<ZombieScript>().target = target;
            obj.GetComponentInChildren<Animator>().SetTrigger("StandUp");
            obj.GetComponent<SphereCollider>().enabled = false;
        }
        else {
            obj.GetComponent<ZombieScript>().SetTarget(FindObjectOfType<PlayerScript>().transform);
        }
        obj.GetComponent<ZombieScript>().Health = 3;
        PlayerPrefs.SetInt("SpawnedZombies", PlayerPrefs.GetInt("SpawnedZombies") + 2);
    }
    public void SetTarget(Transform targ) {
        DialogController.instance.HolyCrapZombo();
        target = targ;
        GetComponent<SphereCollider>().enabled = false;
        GetComponentInChildren<Animator>().SetTrigger("StandUp");
        ZombieScript[] others = FindObjectsOfType<ZombieScript>();
        foreach (ZombieScript z in others) {
            // This zombie's target is set before the loop, so the z.target != targ test stops the
            // chain from returning here. Each alerted zombie passes the alert on within its own
            // radius × 6, for example 30 units for radius 5.
            if (Vector3.Distance(z.transform.position, transform.position) < GetComponent<SphereCollider>().radius * 6 && z != this && z.target != targ) {
                z.SetTarget(targ);
            }
        }
    }
    IEnumerator Lunge() {
        if (target != null) {
            Vector3 dir = -(transform.position - target.position).normalized * 4;
            // Values 0..100, so 50 of 101 draws lunge.
            if (Random.Range(0, 101) > 50) {
                // dir has length 4, so the push toward the target is 300, plus 10 along up.
                rig.AddForce(transform.up* 10 + (dir*75));
                Lunging = true;
                if (Use2 == 1)
                    source.PlayOneShot(AttackClips2[Random.Range(0, AttackClips2.Length)]);
                else
                    source.PlayOneShot(AttackClips1[Random.Range(0, AttackClips1.Length)]);
            }
        }
        yield return new WaitForSeconds(0.1f);
        // While Lunging is set, FixedUpdate skips its grounded branch and, if not already jumping,
        // adds the upward jump force.
        Lunging = false;
        yield return new WaitForSeconds(Random.Range(2.0f, 10.0f));
        // Each pass starts a new copy of this coroutine and then ends, so the loop continues for
        // the zombie's lifetime.
        StartCoroutine(Lunge());
    }
    IEnumerator PlayRandomIdle() {
        yield return new WaitForSeconds(Random.Range(2.0f, 10.0f));
        if (!source.isPlaying) {
            if (Use2 == 1)
                source.PlayOneShot(IdleClips2[Random.Range(0, IdleClips2.Length)]);
            else
                source.PlayOneShot(IdleClips1[Random.Range(0, IdleClips1.Length)]);
        }
        StartCoroutine(PlayRandomIdle());
    }
    void FixedUpdate() {
        if (target!= null) {
            

            Vector3 dir = -(transform.position - target.position).normalized*4;

            RaycastHit hit = new RaycastHit();
            // Ground check: the ray starts 0.24 above the pivot and reaches 0.45, so it finds
            // ground up to 0.21 below it.
            Physics.Raycast(transform.position + transform.up*0.24f, -transform.up, out hit, 0.45f, layermask);

            // dir has length 4 unless the zombie sits exactly on the target, so Vel is 1 while
            // chasing.
            anim.SetFloat("Vel", dir.magnitude /4);
            anim.SetBool("InAir", hit.collider == null);
            if (dir.magnitude > 0.1f) {
                // Faces the world-horizontal direction to the target around the zombie's own up,
                // closing a quarter of the gap each step.
                graphics.transform.rotation = Quaternion.Slerp(graphics.transform.rotation, Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z), transform.up), 0.25f);
            }

            rig.MovePosition(rig.position + graphics.transform.forward * 4.5f * Time.fixedDeltaTime);
            if (hit.collider!=null && !Lunging) {
                Jumping = false;
                lastpos = transform.position;
            }
            else if (!Jumping) {
                Jumping = true;
                rig.AddForce(transform.up * 250);
            }
        }
        else {
            anim.SetFloat("Vel", 0);
        }
    }
    Vector3 lastpos;
    bool HasSphereGravity;
    void OnCollisionEnter(Collision col) {
        if (col.collider.tag == "Player")
            anim.SetTrigger("Hit");
    }

    int framecount = 0;
    void OnCollisionStay(Collision col) {
        if (col.collider.tag == "Player") {
            framecount++;
            // Counts physics steps of player contact. Damage lands only on the 21st step, and the
            // count wraps after 31, so steady contact deals 1 damage every 31 steps. The count
            // carries over between separate contacts.
            if (framecount > 20 && framecount < 22) {
                col.collider.GetComponent<PlayerScript>().TakeDamage(1);
                if (Use2 == 1)
                    source.PlayOneShot(AttackClips2[Random.Range(0, AttackClips2.Length)]);
                else
                    source.PlayOneShot(AttackClips1[Random.Range(0, AttackClips1.Length)]);
                anim.SetTrigger("Hit");
            }
            if (framecount>30) framecount = 0;
        }
    }
    void OnTriggerStay(Collider col) {
        if (col.tag=="Player") {
            GetComponentInChildren<Animator>().SetTrigger("StandUp");
            target = col.transform;
            // Disabling the trigger stops later trigger calls for this zombie.
            GetComponent<SphereCollider>().enabled = false;

            ZombieScript[] others = FindObjectsOfType<ZombieScript>();
            foreach (ZombieScript z in others) {
                // Wider than SetTarget's ×6 reach, and zombies already chasing are alerted again
                // too.
                if (Vector3.Distance(z.transform.position, transform.position) < GetComponent<SphereCollider>().radius*10 && z!=this) {
                    z.SetTarget(target);
                }
            }
            if (Use2 == 1)
                source.PlayOneShot(WakeupClips2[Random.Range(0, WakeupClips2.Length)]);
            else
                source.PlayOneShot(WakeupClips1[Random.Range(0, WakeupClips1.Length)]);
        }
    }
}
