/*
 * Shows spoken lines in a popup. Each call starts ShowDialog, which plays a voice clip or, if
 * there is none, a bleep for each character. It types the text out beside a portrait, holds it,
 * then triggers the popdown animation. Other scripts call the named methods through the static
 * instance. The zombie, ship and first-beacon lines are said once each, guarded by their flags,
 * while the rest can repeat.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DialogController : MonoBehaviour {

    public static DialogController instance;
    private Text txt;
    private Animator anim;
    public bool mute;
    private bool SaidZombieLine;
    private bool SaidShipLine;
    private bool SaidBeaconLine;

    public AudioClip textbleep;
    public AudioClip[] Clips;

    public Sprite[] characters;
    public Image CharImg;

    private void Awake()
    {
        instance = this;
        txt = GetComponentInChildren<Text>();
        anim = GetComponent<Animator>();
        // Firing the popdown trigger at start keeps the panel hidden until the first line pops it
        // up.
        anim.SetTrigger("DialogPopdown");
    }

    // Use this for initialization
    IEnumerator Start () {
        GetComponent<AudioSource>().volume = 0.5f;
        StartCoroutine(ShowDialog("Find the 5 beacons so we can get the hell out of here!", Clips[0]));
        yield return new WaitForSeconds(15);
    }
	
    IEnumerator ShowDialog(string texto, AudioClip clip, int character = 0)
    {
        yield return null;
        if (mute) { GetComponent<AudioSource>().volume = 0; }
        if (clip != null) { GetComponent<AudioSource>().PlayOneShot(clip); }
        txt.text = string.Empty;
        anim.SetTrigger("DialogPopup");
        // character picks the portrait sprite; 0 is the default and the line from ShitHeDied uses
        // 1.
        CharImg.sprite = characters[character];
        for (int i = 0; i < texto.Length; i++)
        {
            if(clip == null)
            {
                // Index 1 is the second AudioSource found from this object down, kept apart from
                // the voice source used by GetComponent.
                GetComponentsInChildren<AudioSource>()[1].volume = 0.15f;
                GetComponentsInChildren<AudioSource>()[1].pitch = Random.Range(1f, 1.1f);
                GetComponentsInChildren<AudioSource>()[1].PlayOneShot(textbleep);
            }

            txt.text += texto[i];
            // Every character waits 0.02 seconds; a period or comma adds 0.01 before that, and a
            // question mark adds 0.02.
            if (texto[i] == '.' || texto[i] == ',') { yield return new WaitForSeconds(0.01f); }
            else if (texto[i] == '?') { yield return new WaitForSeconds(0.02f); }
            if (texto[i] == ' ') { yield return new WaitForSeconds(0.02f); }
            else { yield return new WaitForSeconds(0.02f); }
        }

        // Hold time grows with length: a 52-character line stays up 4 seconds after typing ends.
        yield return new WaitForSeconds(texto.Length / 13f);
        anim.SetTrigger("DialogPopdown");
    }

    public void WhatHappenedToShips()
    {
        if (!SaidShipLine)
        {
            GetComponent<AudioSource>().volume = 0.5f;
            StartCoroutine(ShowDialog("Woah... What happened to those spaceships? That's crazy!", Clips[1]));
            SaidShipLine = true;
        }
    }

    public void NiceBringBack()
    {
        if (!SaidBeaconLine)
        {
            GetComponent<AudioSource>().volume = 0.5f;
            StartCoroutine(ShowDialog("Nice! Now head back to our spaceship and then get the rest of them!", null));
            SaidBeaconLine = true;
        }
    }

    public void HolyCrapZombo()
    {
        if (!SaidZombieLine)
        {
            GetComponent<AudioSource>().volume = 0.5f;
            StartCoroutine(ShowDialog("Holy crap! Zombies?! Hurry up and get the beacons, try not to disturb too many of them...", Clips[2]));
            SaidZombieLine = true;
        }
    }

    public void finalLine()
    {
        GetComponent<AudioSource>().volume = 0.5f;
        // finalLine has no once-only flag, so every call shows it again.
        StartCoroutine(ShowDialog("Alright! You got all the beacons! Now get in the captain's seat and let's get out of here!", null));
    }

    public void ShitHeDied()
    {
        // The two death lines play at 0.75 volume instead of 0.5.
        GetComponent<AudioSource>().volume = 0.75f;
        StartCoroutine(ShowDialog("Shit shit shit! I guess I'll have to take over from here...", Clips[7], 1));
    }

    public void ShitSheDied()
    {
        GetComponent<AudioSource>().volume = 0.75f;
        StartCoroutine(ShowDialog("Aw crap, guess it's my turn now.", Clips[8]));
    }

    public void NotLastBeacon()
    {
        GetComponent<AudioSource>().volume = 0.5f;
        // With remaining = 5 - BeaconsGotten, 4 to 1 remaining pick Clips[3] to Clips[6], and 0 or
        // 5 remaining show no line.
        if ((5 - ScoreManager.instance.BeaconsGotten) == 4) { StartCoroutine(ShowDialog("Nice! Only " + (5 - ScoreManager.instance.BeaconsGotten) + " beacons left! Keep going!", Clips[3])); }
        if ((5 - ScoreManager.instance.BeaconsGotten) == 3) { StartCoroutine(ShowDialog("Awesome! Only " + (5 - ScoreManager.instance.BeaconsGotten) + " beacons left! Go go go!" , Clips[4])); }
        if ((5 - ScoreManager.instance.BeaconsGotten) == 2) { StartCoroutine(ShowDialog("Great! Only " + (5 - ScoreManager.instance.BeaconsGotten) + " beacons left! Keep at it!", Clips[5])); }
        if ((5 - ScoreManager.instance.BeaconsGotten) == 1) { StartCoroutine(ShowDialog("Just " + (5 - ScoreManager.instance.BeaconsGotten) + " more! You can do it!", Clips[6])); }
    }
}
