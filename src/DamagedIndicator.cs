/*
 * Flashes this Image when TakenDamage is called. Alpha rises at 4 per second to 0.5, then falls at
 * 1 per second until just below zero, about 0.6 seconds in all.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DamagedIndicator : MonoBehaviour {

    public static DamagedIndicator instance;
    private Image img;

    private void Awake()
    {
        instance = this;
        img = GetComponent<Image>();
        Color col = img.color;
        // The overlay starts invisible until the first hit.
        col.a = 0.0f;
        img.color = col;
    }

    public void TakenDamage()
    {
        StartCoroutine(Damaged());
    }

    private IEnumerator Damaged()
    {
        Color col = img.color;
        col.a = 0.0f;
        while (col.a < 0.5f)
        {
            col.a += Time.deltaTime * 4;
            img.color = col;
            yield return null;
        }

        while (col.a >= -0.01f)
        {
            col.a -= Time.deltaTime;
            img.color = col;
            yield return null;
        }

        yield return null;
    }
}
