/*
 * Keeps one Game Jolt helper alive across scene loads and wraps two API calls: showing the sign-in
 * window and posting a score.
 */
using UnityEngine;
using GameJolt.API;
using GameJolt.UI;


public class GamejoltHandler : MonoBehaviour
{
    public static GamejoltHandler instance;

    void Awake()
    {
        // A later copy, such as one in a reloaded scene, destroys itself so that the first
        // instance stays.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject); 
        }
        else
        {
            Destroy(gameObject);  
        }
    }

    void Start()
    {
    }

    public void ShowSignin()
    {
        GameJolt.API.Core.MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn(delegate (bool success) {
            if (success)
            {
                // Only a successful sign-in writes the welcome text with the user's name; a
                // failure leaves the text as it was.
                Signinshowwer.instance.txt.text = "Welcome, " + GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser.Name;
            }
        });
    }

    public void PostScore(int score)
    {
        string scoreText = score + " Points!"; //I belive this is shown to the user
        int tableID = 0;
        // The Kills and SpawnedZombies counts come from PlayerPrefs and read 0 if never set.
        string extraData = "Spawned " + PlayerPrefs.GetInt("SpawnedZombies") + " Zombies and killed " + PlayerPrefs.GetInt("Kills") + " Zombies";  //Some extra information for the player (not always shown)
        GameJolt.API.Scores.Add(score, scoreText, tableID, extraData, delegate (bool success) {
            Debug.Log(string.Format("Score Add {0}.", success ? "Successful" : "Failed"));
        });
    }
}
