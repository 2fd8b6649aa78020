/*
 * Shows a welcome line with the signed-in GameJolt user's name, checking again every second by
 * restarting its own coroutine. instance points to the latest component to run Start.
 */
using System.Collections;
using System.Collections.Generic;
using GameJolt.API.Core;
using GameJolt.API;

using UnityEngine;
using UnityEngine.UI;

public class Signinshowwer : MonoBehaviour {

    public static Signinshowwer instance;

    public Text txt;
    IEnumerator Start() {
        instance = this;
        txt = GetComponent<Text>();
        if (GameJolt.API.Core.MonoSingleton<Manager>.Instance.CurrentUser != null) {
            txt.text = "Welcome, " + GameJolt.API.Core.MonoSingleton<Manager>.Instance.CurrentUser.Name;
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(Start());
    }
}
