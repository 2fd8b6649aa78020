/*
 * When enabled, builds the end-of-run stat strings from PlayerPrefs and ScoreManager. Each string
 * is then typed into its Text one character every 0.1 s with a pitched click. Every line starts
 * after its own delay, so the lines appear in sequence. The last line pauses the game once it is
 * complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsPanelFiller : MonoBehaviour {

    public Text KillsAmount;
    public Text BeaconsAmount;
    public Text CrewAmount;
    public Text ScoreAmount;
    public Text FinalScoreAmount;
    public Text BeaconMult;
    public Text CrewMult;

    public string KillsString;
    public string BeaconsString;
    public string BeaconsMultString;
    public string CrewString;
    public string CrewMultString;
    public string ScoreString;
    public string FinalScoreString;
	
	public AudioClip clip;

    void OnEnable() {
        KillsString = "" + PlayerPrefs.GetInt("Kills") + "";
        BeaconsString = ScoreManager.instance.BeaconsGotten + "/5";
        BeaconsMultString = ScoreManager.instance.BeaconsGotten == 5 ? "X2" : "X-" ;
        // Subtraction runs before concatenation, so one death gives "2/3".
        CrewString = 3 - PlayerPrefs.GetInt("Deaths") + "/3";
        CrewMultString = 3 - PlayerPrefs.GetInt("Deaths") != 0 ? "X" + (3 - PlayerPrefs.GetInt("Deaths")) : "X-" ;
        ScoreString = "" + ScoreManager.instance.Score + "";
        // Score times (5 with all five beacons, else 4) minus deaths: 1000 points, five beacons
        // and one death give 1000 * 4 = 4000.
        FinalScoreString = "" + (ScoreManager.instance.Score * ((ScoreManager.instance.BeaconsGotten == 5 ? 5 : 4) - PlayerPrefs.GetInt("Deaths")));

        StartCoroutine(FillInText(KillsString, KillsAmount,1.0f));
        StartCoroutine(FillInText(BeaconsString, BeaconsAmount, 2.0f));
        StartCoroutine(FillInText(BeaconsMultString, BeaconMult, 2.5f));
        StartCoroutine(FillInText(CrewString, CrewAmount, 3.0f));
        StartCoroutine(FillInText(CrewMultString, CrewMult, 3.5f));
        StartCoroutine(FillInText(ScoreString, ScoreAmount, 4.0f));
        StartCoroutine(FillInText(FinalScoreString, FinalScoreAmount, 5.0f,true));
    }
    IEnumerator FillInText (string str, Text txt, float WaitTime, bool end = false) {
        txt.text = "";
        // WaitForSeconds uses scaled time, so it stalls if timeScale is already zero.
        yield return new WaitForSeconds(WaitTime);
        for (int i = 0; i < str.Length; i++) {
            txt.text += str[i];
            GetComponent<AudioSource>().pitch = Random.Range(1.5f,1.6f);
			GetComponent<AudioSource>().PlayOneShot(clip);
            yield return new WaitForSeconds(0.1f);
        }
        // Zero timeScale halts scaled time for the whole game, not just this panel.
        if (end) Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update() {

    }
}
