/*
 * Shows gun heat on a slider and cools it each frame, at 10 per second or 20 while overheated,
 * clamped to 0–105.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunOverheatHUD : MonoBehaviour {

    public static GunOverheatHUD instance;
    public float OverheatAmount;
    public Slider slide;
    private bool Overheated;
    public AudioClip SizzleClip;

    private void Awake()
    {
        instance = this;
        slide = GetComponent<Slider>();
    }
    private void Update()
    {
        slide.value = OverheatAmount;
        OverheatAmount -= Time.deltaTime * 10 * ((Overheated) ? 2 : 1);
        OverheatAmount = Mathf.Clamp(OverheatAmount, 0, 105);
        // The flag makes crossing 99 call Overheat and play the sizzle only once; it clears below
        // 10, so cooling from 100 takes 4.5 seconds.
        if(OverheatAmount > 99 && !Overheated)
        {
            Overheated = true;
            PlayerScript.instance.Overheat();
            CameraScript.instance.GetComponent<AudioSource>().PlayOneShot(SizzleClip);
        }
        if(OverheatAmount < 10 && Overheated)
        {
            Overheated = false;
        }
    }
}
