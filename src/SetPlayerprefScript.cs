/*
 * Keeps a UI Toggle in step with an integer preference: -1 means on, and 1 or an unset key (read
 * as 0) means off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPlayerprefScript : MonoBehaviour {

    public string PlayerprefToSet;

    void Awake() {
        if (PlayerPrefs.GetInt(PlayerprefToSet) == 1 || PlayerPrefs.GetInt(PlayerprefToSet) == 0) GetComponent<Toggle>().isOn = false;
        else if (PlayerPrefs.GetInt(PlayerprefToSet) == -1) GetComponent<Toggle>().isOn = true;
    }
    public void SetPlayerPref(bool value) {
        PlayerPrefs.SetInt(PlayerprefToSet, value ? -1 : 1);
    }
}
