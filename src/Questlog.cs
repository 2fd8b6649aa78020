/*
 * Shows the quest log with beacons gotten out of 5; it refreshes only at Start and when UpdateLog
 * is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Questlog : MonoBehaviour {

    public static Questlog instance;
    public Text txt;

    private void Awake()
    {
        instance = this;
        txt = GetComponent<Text>();
    }

    // Use this for initialization
    void Start () {
        UpdateLog();
    }

    public void UpdateLog()
    {
        txt.text = "QuestLog\n--------\n" + "Beacons: " + ScoreManager.instance.BeaconsGotten + "/5";
    }
}
