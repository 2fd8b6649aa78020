/*
 * Holds the run score, delivered beacon count and lives multiplier behind a static instance;
 * Update keeps the score text current and plays the final dialog once at five beacons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;
    public int Score;
    public int BeaconsGotten = 0;
    public Text scoretxt;
    bool saidfinal = false;
    public int LivesMult = 3;

    void Awake()
    {
        instance = this;
        // Done in Awake so the stored minigame score is already included before other scripts read
        // it.
        Score += PlayerPrefs.GetInt("MinigameScore");
    }

    void FixedUpdate()
    {
        // Keeps LivesMult within 0 to 5 on every physics step.
        LivesMult = Mathf.Clamp(LivesMult, 0, 5);
    }

    void Update()
    {
        if(BeaconsGotten >= 5 && !saidfinal)
        {
            DialogController.instance.finalLine();
            saidfinal = true;
        }
        if (scoretxt != null)
        {
            scoretxt.text = "SCORE: " + Score;

        }
    }
}
