/*
 * Shows the player's health as up to four heart icons. SetMax shows or hides whole heart slots.
 * SetHP turns each slot's first child, the fill, on or off. Update calls SetHP every frame with
 * the player's current health, so the fill follows health without anyone pushing changes. Awake
 * stores this component in a static field so other code can reach it.
 */
using UnityEngine;

public class HealthUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one instance wakes, the last one overwrites the others.
    /// </summary>
    public static HealthUI instance;
    /// <summary>
    /// Needs at least four entries, each with its fill as child 0, because SetMax and SetHP index
    /// slots 0 to 3 directly.
    /// </summary>
    public GameObject[] TotalHearts;

    /// <summary>
    /// Registers this instance as the shared health display
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows as many heart slots as the maximum health allows
    /// </summary>
    /// <param name="max"> maximum health, from 2 to 4</param>
    public void SetMax(int max)
    {
        // Any other value matches no branch and leaves the slots unchanged. For example, a max of
        // 3 shows slots 0 to 2 and hides slot 3.
        if (max == 2)
        {
            TotalHearts[0].SetActive(true);
            TotalHearts[1].SetActive(true);
            TotalHearts[2].SetActive(false);
            TotalHearts[3].SetActive(false);
        }
        else if (max == 3)
        {
            TotalHearts[0].SetActive(true);
            TotalHearts[1].SetActive(true);
            TotalHearts[2].SetActive(true);
            TotalHearts[3].SetActive(false);
        }
        else if (max == 4)
        {
            TotalHearts[0].SetActive(true);
            TotalHearts[1].SetActive(true);
            TotalHearts[2].SetActive(true);
            TotalHearts[3].SetActive(true);
        }
    }

    /// <summary>
    /// Fills as many hearts as the current health
    /// </summary>
    /// <param name="HP"> current health, from 0 to 4</param>
    public void SetHP(int HP)
    {
        // A health of n fills slots 0 to n-1, so HP 2 fills the first two and clears the last two.
        // Values outside 0 to 4 change nothing. Fills are set even on slots that SetMax has
        // hidden.
        if (HP == 0)
        {
            TotalHearts[0].transform.GetChild(0).gameObject.SetActive(false);
            TotalHearts[1].transform.GetChild(0).gameObject.SetActive(false);
            TotalHearts[2].transform.GetChild(0).gameObject.SetActive(false);
            TotalHearts[3].transform.GetChild(0).gameObject.SetActive(false);
        }
        else if (HP == 1)
        {
            TotalHearts[0].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[1].transform.GetChild(0).gameObject.SetActive(false);
            TotalHearts[2].transform.GetChild(0).gameObject.SetActive(false);
            TotalHearts[3].transform.GetChild(0).gameObject.SetActive(false);
        }
        else if (HP == 2)
        {
            TotalHearts[0].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[1].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[2].transform.GetChild(0).gameObject.SetActive(false);
            TotalHearts[3].transform.GetChild(0).gameObject.SetActive(false);
        }
        else if (HP == 3)
        {
            TotalHearts[0].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[1].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[2].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[3].transform.GetChild(0).gameObject.SetActive(false);
        }
        else if (HP == 4)
        {
            TotalHearts[0].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[1].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[2].transform.GetChild(0).gameObject.SetActive(true);
            TotalHearts[3].transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called every frame
    /// </summary>
    void Update()
    {
        // Reads the player's health every frame, so PlayerScript.instance must already be set
        // before this component's first Update.
        SetHP(PlayerScript.instance.Health);
    }
}
