/*
 * Loops forever: waits 1 to 4 random seconds, fires the Switch trigger, and restarts itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SittingSpacemanRandomizer : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(Random.Range(1.0f, 4.0f));
        GetComponent<Animator>().SetTrigger("Switch");
        StartCoroutine(Start());
    }
}
