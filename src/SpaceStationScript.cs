/*
 * Fades the Outside mesh's first material out while a Player-tagged collider is inside the trigger
 * and back in when it leaves, using the transparent shader during fades and restoring the normal
 * shader once fully opaque. Entering and leaving also set the camera's Zoomed flag. When Destroyed
 * is set only the zoom changes, and each new fade stops the running one first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceStationScript : MonoBehaviour
{
    public static SpaceStationScript instance;
    public Shader TransperantShader;
    public Shader NormalShader;
    public GameObject Outside;
    public GameObject Inside;
    public bool Destroyed;
    void Awake()
    {
        instance = this;
    }
    IEnumerator FadeTrans()
    {
        Outside.GetComponent<MeshRenderer>().materials[0].shader = TransperantShader;
        // Alpha drops by one per second and stops at 0.1 or less, e.g. from 1 it takes about 0.9
        // seconds.
        while (Outside.GetComponent<MeshRenderer>().materials[0].color.a > 0.1f)
        {
           Color col = Outside.GetComponent<MeshRenderer>().materials[0].color;
            col.a -= Time.deltaTime;
            Outside.GetComponent<MeshRenderer>().materials[0].color = col;
            yield return null;
        }
        yield return null;
    }
    IEnumerator FadeSolid()
    {
        while (Outside.GetComponent<MeshRenderer>().materials[0].color.a < 1)
        {
            Color col = Outside.GetComponent<MeshRenderer>().materials[0].color;
            // Fades in at twice the fade-out rate, about half a second from 0.
            col.a += Time.deltaTime*2;
            Outside.GetComponent<MeshRenderer>().materials[0].color = col;
            yield return null;
        }
        // The normal shader returns only after alpha reaches 1, so a stopped fade-in keeps the
        // transparent shader.
        Outside.GetComponent<MeshRenderer>().materials[0].shader = NormalShader;
        yield return null;
    }
    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player")
        {
            // Zoom is set before the Destroyed check so it still applies when fading is skipped.
            CameraScript.instance.Zoomed = true;
            if (Destroyed)
            {
                return;
            }
            if (Outside.GetComponent<MeshRenderer>().materials[0].color.a > 0)
            {
                // Stops a running fade-in so the two loops do not fight over alpha.
                StopAllCoroutines();
                StartCoroutine(FadeTrans());
            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            CameraScript.instance.Zoomed = false;
            if (Destroyed)
            {
                return;
            }
            if (Outside.GetComponent<MeshRenderer>().materials[0].color.a < 1)
            {
                StopAllCoroutines();
                StartCoroutine(FadeSolid());
            }
        }
    }
}
