/*
 * Drives a Rigidbody character: FixedUpdate moves it from input axes in its own frame and turns
 * the graphics child toward motion or aim, while Update handles jumping, screenshots, firing and
 * re-attaching a carried beacon. Firing is a self-restarting coroutine that spawns projectiles and
 * raises the shared GunOverheatHUD amount. Collisions pick up a beacon, deliver it to a
 * Finish-tagged object for score, and end the run at a GameController-tagged object after five
 * deliveries. On death the body spawns NextPlayerPrefab at its start and hands camera, zombies and
 * listener over, or posts the score when none is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Scales the planar move speed after the base of 10 and the carrying slowdown.
    /// </summary>
    public float SpeedMult = 1.0f;
    /// <summary>
    /// Set in Start, so each respawned body overwrites it and static readers see the newest one.
    /// </summary>
    public static PlayerScript instance;
    Rigidbody rig;
    public LayerMask layermask;
    public int Health = 10;
    /// <summary>
    /// Null marks the last life: TakeDamage then posts the score and shows stats instead of
    /// respawning.
    /// </summary>
    public GameObject NextPlayerPrefab;
    public Transform BeaconAttachPoint;
    /// <summary>
    /// Non-null while carrying; carrying scales movement by 0.7 and jump force by 0.75.
    /// </summary>
    public GameObject Beacon;
    /// <summary>
    /// Visual child turned separately from the root, so movement stays in the root's frame while
    /// only the graphics face the motion.
    /// </summary>
    public GameObject graphics;
    public Transform ProjectileExcretionPoint;
    public GameObject ProjPrefab;
    public bool Overheated = false;
    Animator anim;
    /// <summary>
    /// True while the Shoot loop runs, so holding the button does not start a second loop every
    /// frame.
    /// </summary>
    bool shooting = false;
    /// <summary>
    /// Set after a delivery so the same carried beacon is not counted twice; cleared on the next
    /// pickup.
    /// </summary>
    bool BeaconGIVEN = false;
    /// <summary>
    /// Spawn point for the successor body on death.
    /// </summary>
    Vector3 startpos;
    /// <summary>
    /// Only the first life resets the Deaths and Kills counters and picks the male death line.
    /// </summary>
    public bool IsOriginal = false;
    public AudioClip OverheatSound;
    public AudioClip[] jumps;
    public AudioClip[] hits;
    AudioSource GunSource;
    /// <summary>
    /// Written only on physics steps where the ground ray hits.
    /// </summary>
    Vector3 lastpos;
    Canvas[] Canvasses;
    bool PlayedShips = false;
    /// <summary>
    /// Last facing kept while moving, so the idle graphics hold that heading instead of snapping
    /// back.
    /// </summary>
    Vector3 graphforw;
    private bool deducted;

    void Start()
    {
        // Seeds the idle facing so the first idle frames keep the initial orientation.
        graphforw = graphics.transform.forward;
        // Cached once; only canvases existing at Start are hidden during screenshots.
        Canvasses = FindObjectsOfType<Canvas>();
        if (IsOriginal)
        {
            // Later lives skip this, so the death count carries across respawns.
            PlayerPrefs.SetInt("Deaths", 0);
            PlayerPrefs.SetInt("Kills", 0);
        }
        IndicatorScript.instance.SpawnBeaconIndicators();
        HealthUI.instance.SetMax(Health);
        startpos = transform.position;
        instance = this;
        rig = GetComponent<Rigidbody>();
        anim = GetComponentInChildren<Animator>();
        foreach (ParticleSystem particleSystem in ProjectileExcretionPoint.GetComponentsInChildren<ParticleSystem>())
        {
            particleSystem.enableEmission = false;
        }
        // Hides the object named "P" plus the death count, e.g. the body spawned after one death
        // hides "P1"; the object must exist because the result is used without a null check.
        GameObject.Find("P" + PlayerPrefs.GetInt("Deaths")).SetActive(false);
        // Gun sounds get their own source on the attach point, separate from the body's source
        // used for hits and jumps.
        BeaconAttachPoint.gameObject.AddComponent<AudioSource>();
        GunSource = BeaconAttachPoint.GetComponent<AudioSource>();
        GunSource.volume = .1f;
        GunSource.dopplerLevel = 1;
    }
    /// <summary>
    /// Subtracts dmg and plays a random hit clip each call; the death branch runs once, when Health
    /// first reaches zero or below.
    /// </summary>
    public void TakeDamage(int dmg)
    {
        Health -= dmg;
        DamagedIndicator.instance.TakenDamage();
        GetComponent<AudioSource>().pitch = Random.Range(1.0f, 1.1f);
        GetComponent<AudioSource>().PlayOneShot(hits[Random.Range(0, hits.Length)]);
        if (Health <= 0 && !deducted)
        {
            // The incremented count picks the next hidden "P" object and lowers the end-of-run
            // multiplier.
            PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths") +1);
            anim.SetBool("Dead", true);
            // Disabling the collider and freezing physics leaves the body in place, no longer hit
            // or pushed.
            GetComponent<Collider>().enabled = false;
            rig.isKinematic = true;
            if(NextPlayerPrefab != null)
            {
                GameObject Cur = Instantiate(NextPlayerPrefab, startpos, Quaternion.identity) as GameObject;
                CameraScript.instance.Target = Cur.transform;
                // Moves the camera rig's grandparent under the new body so the view follows it.
                CameraScript.instance.transform.parent.parent = Cur.transform;
                foreach (ZombieScript zombie in FindObjectsOfType<ZombieScript>())
                {
                    zombie.SetTarget(Cur.transform);
                }
                GetComponent<AudioListener>().enabled = false;
                if (IsOriginal)
                {
                    DialogController.instance.ShitHeDied();
                }
                else
                {
                    DialogController.instance.ShitSheDied();
                }

            }
            else
            {
                foreach (ZombieScript zombie in FindObjectsOfType<ZombieScript>())
                {
                    zombie.SetTarget(null);
                }
                // Deaths was already incremented, e.g. score 3000 on the third death posts 3000 *
                // (4 - 3) = 3000.
                GamejoltHandler.instance.PostScore(ScoreManager.instance.Score * (4-PlayerPrefs.GetInt("Deaths")));
                if(FindObjectOfType<ShowPanels>() != null)
                {
                    FindObjectOfType<ShowPanels>().ShowStatsPanel();
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                }
            }
            // Drops a carried beacon as a free physics object so the next body can collide with it
            // and pick it up.
            if (Beacon != null)
            {
                Beacon.transform.parent = null;
                Beacon.GetComponent<Rigidbody>().isKinematic = false;
                Beacon.GetComponent<BoxCollider>().enabled = true;
            }
            // deducted guards against a second hit in the same frame running this death again.
            ScoreManager.instance.LivesMult--;
            deducted = true;
            // Removes only this component; the body, animator and other components stay, but
            // Update and FixedUpdate stop running.
            Destroy(this);
        }
    }
    private void FixedUpdate()
    {
        // Horizontal is negated here and again at MovePosition, so local x follows the input.
        // Example: both axes at 1 give (-1,0,1), clamped to length 1, times 10 is about 7.07 per
        // axis; carrying gives 0.7 of that.
        Vector3 vel = Vector3.ClampMagnitude(new Vector3(-Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")),1)*10*(Beacon == null ? 1 : 0.7f)*SpeedMult;
        RaycastHit hit = new RaycastHit();
        // Ray starts 0.25 above the pivot and reaches 0.25 below; a hit on layermask counts as
        // grounded.
        Physics.Raycast(transform.position + transform.up * 0.25f, -transform.up, out hit, 0.5f, layermask);
        // Vel is 0 to 1 when SpeedMult is 1, less while carrying.
        anim.SetFloat("Vel", vel.magnitude / 10);
        anim.SetBool("InAir", hit.collider == null);
        anim.SetBool("Aiming", CameraScript.instance.ExtraZoomed);
        anim.SetFloat("AimUpDown", CameraScript.instance.transform.parent.forward.y);
        // The velocity is local, so moving is relative to the root's current rotation.
        rig.MovePosition(rig.position + transform.TransformDirection(new Vector3(-vel.x, vel.y, vel.z)) * Time.fixedDeltaTime);
        if(hit.collider != null)
        {
            lastpos = transform.position;
        }
        // Moving without aiming faces the motion, aiming faces the camera rig's forward, and
        // idling eases back toward the stored heading, each at a 0.25 slerp factor per step.
        if ((vel.magnitude > 0.1f && !CameraScript.instance.ExtraZoomed))
        {
            graphforw = graphics.transform.forward;
            graphics.transform.rotation = Quaternion.Slerp(graphics.transform.rotation, Quaternion.LookRotation(transform.TransformDirection(new Vector3(-vel.x, 0, vel.z)), transform.up),0.25f);
        }
        else if (CameraScript.instance.ExtraZoomed)
        {
            graphics.transform.rotation = Quaternion.Slerp(graphics.transform.rotation, Quaternion.LookRotation(CameraScript.instance.transform.parent.forward, transform.up), 0.25f);
        }
        else
        {
            graphics.transform.rotation = Quaternion.Slerp(graphics.transform.rotation, Quaternion.LookRotation(graphforw,transform.up), 0.25f);
        }
    }
    /// <summary>
    /// Hides the cached canvases, waits a frame so the UI is out of the render, captures at 4x size
    /// as SS plus a counter (SS0.png, SS1.png, ...), then waits another frame before restoring
    /// them.
    /// </summary>
    IEnumerator TakeSS()
    {
        foreach (Canvas can in Canvasses)
        {
            can.gameObject.SetActive(false);
        }
        yield return null;
        Application.CaptureScreenshot("SS" + PlayerPrefs.GetInt("SS") + ".png", 4);
        PlayerPrefs.SetInt("SS", PlayerPrefs.GetInt("SS") + 1);
        yield return null;
        foreach (Canvas can in Canvasses)
        {
            can.gameObject.SetActive(true);
        }
    }
    void Update()
    {
        RaycastHit hit = new RaycastHit();
        // Longer than the FixedUpdate ray (0.6, reaching 0.35 below the pivot), so the jump check
        // tolerates slightly more height.
        Physics.Raycast(transform.position + transform.up * 0.25f, -transform.up, out hit, 0.6f, layermask);
        if (Input.GetKeyDown(KeyCode.P))
        {
            StartCoroutine(TakeSS());
        }
        // Fires once, after the body first gets over 100 units from the ScoreManager object.
        if(Vector3.Distance(ScoreManager.instance.transform.position, transform.position) > 100 && !PlayedShips)
        {
            DialogController.instance.WhatHappenedToShips();
            PlayedShips = true;
        }
        if (Input.GetButtonDown("Jump") && hit.collider != null)
        {
            // Force of 500 up in the body's frame, 375 while carrying; the ray must hit for the
            // jump to start.
            rig.AddForce(transform.up * 500 * (Beacon == null? 1 : 0.75f));
            GetComponent<AudioSource>().pitch = 1;
            GetComponent<AudioSource>().PlayOneShot(jumps[Random.Range(0, jumps.Length)]);
        }
        if (CameraScript.instance.ExtraZoomed)
        {
            if (Input.GetButton("Fire1") && !shooting)
            {
                shooting = true;
                StartCoroutine("Shoot");
            }
            // The trigger axis counts as pressed below -0.1, the same threshold the release check
            // uses.
            if (Input.GetAxis("FireTrig") < -0.1f && !shooting)
            {
                shooting = true;
                StartCoroutine("Shoot");
            }
        }
        // Overheat clears only after the HUD amount has fallen below 10, turning the emitters off
        // again.
        if(GunOverheatHUD.instance.OverheatAmount < 10 && Overheated)
        {
            Overheated = false;
            foreach(ParticleSystem part in ProjectileExcretionPoint.GetComponentsInChildren<ParticleSystem>())
            {
                part.enableEmission = false;
            }
        }
        // Releasing both trigger and button, or leaving aim, stops the shooting loop.
        if ((Input.GetAxis("FireTrig") > -0.1f && !Input.GetButton("Fire1")) || !CameraScript.instance.ExtraZoomed)
        {
            if (shooting)
            {
                shooting = false;
                StopCoroutine("Shoot");
            }
        }
        // Any carried beacon left without a parent is snapped back to the attach point at zero
        // offset.
        if(Beacon != null)
        {
            if(Beacon.transform.parent == null)
            {
                Beacon.transform.parent = BeaconAttachPoint;
                Beacon.transform.localPosition = Vector3.zero;
                Beacon.transform.rotation = BeaconAttachPoint.rotation;
            }
        }
    }
    /// <summary>
    /// Public way to force the overheated state, matching the overheat branch of Shoot without its
    /// sound.
    /// </summary>
    public void Overheat()
    {
        Overheated = true;
        foreach(ParticleSystem part in ProjectileExcretionPoint.GetComponentsInChildren<ParticleSystem>())
        {
            part.enableEmission = true;
        }
    }
    IEnumerator Shoot()
    {
        // Each shot adds 10; a call at 99 or more, or while overheated, plays the overheat sound
        // and enables emission instead of firing.
        if (GunOverheatHUD.instance.OverheatAmount < 99 && !Overheated)
        {
            // Spawns a quarter unit up and one unit forward of the emitter, aimed along the camera
            // forward raised by 0.02 in y.
            Instantiate(ProjPrefab, ProjectileExcretionPoint.position + ProjectileExcretionPoint.up / 4 + ProjectileExcretionPoint.forward, Quaternion.LookRotation(CameraScript.instance.transform.forward + new Vector3(0, 0.02f, 0)));
            GunOverheatHUD.instance.OverheatAmount += 10;
        }
        else
        {
            Overheated = true;
            GunSource.pitch = Random.Range(0.9f, 1.1f);
            GunSource.PlayOneShot(OverheatSound);
            foreach (ParticleSystem part in ProjectileExcretionPoint.GetComponentsInChildren<ParticleSystem>())
            {
                part.enableEmission = true;
            }
        }
        // Gives one shot attempt every 0.25 seconds, four per second.
        yield return new WaitForSeconds(0.25f);
        // Restarts itself to loop until StopCoroutine in Update ends it.
        StartCoroutine("Shoot");
    }
    /// <summary>
    /// Plays the pickup dialog one second after collecting a beacon.
    /// </summary>
    IEnumerator WaitforLine()
    {
        yield return new WaitForSeconds(1);
        DialogController.instance.NiceBringBack();
    }
    void OnCollisionEnter(Collision col)
    {
        // Only picks up when not already carrying; the beacon's physics and collider are turned
        // off while held.
        if(col.collider.tag == "Beacon" && Beacon == null)
        {
            Beacon = col.gameObject;
            Beacon.GetComponent<Rigidbody>().isKinematic = true;
            Beacon.GetComponent<BoxCollider>().enabled = false;
            IndicatorScript.instance.SpawnFinishIndicator();
            StartCoroutine(WaitforLine());
            BeaconGIVEN = false;
        }
        // Reparenting to the finish makes the beacon stay there, and nulling Beacon stops Update
        // from re-attaching it.
        if(col.collider.tag == "Finish" && Beacon != null && !BeaconGIVEN)
        {
            Beacon.transform.parent = col.collider.transform;
            Beacon = null;
            ScoreManager.instance.BeaconsGotten++;
            ScoreManager.instance.Score += 1000;
            BeaconGIVEN = true;
            StartCoroutine("Spawnstuff");
            Questlog.instance.UpdateLog();
        }
        // Finishing alive uses 5 minus deaths, e.g. no deaths posts five times the score.
        if (col.collider.tag == "GameController" && ScoreManager.instance.BeaconsGotten >= 5)
        {
            GamejoltHandler.instance.PostScore(ScoreManager.instance.Score * (5 - PlayerPrefs.GetInt("Deaths")));
            if (FindObjectOfType<ShowPanels>() != null)
            {
                FindObjectOfType<ShowPanels>().ShowStatsPanel();
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }
    }
    /// <summary>
    /// Waits half a second after a delivery before spawning new beacon indicators and the dialog.
    /// </summary>
    IEnumerator Spawnstuff()
    {
        yield return new WaitForSeconds(0.5f);
        IndicatorScript.instance.SpawnBeaconIndicators();
        DialogController.instance.NotLastBeacon();
    }
}
