using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Options, stats and pause panels share one tint; hiding any of them also hides the tint, even if
/// another of them is still shown.
/// </summary>
public class ShowPanels : MonoBehaviour
{
    public GameObject optionsPanel;                             //Store a reference to the Game Object OptionsPanel 
    public GameObject optionsTint;                              //Store a reference to the Game Object OptionsTint 
    public GameObject menuPanel;                                //Store a reference to the Game Object MenuPanel 
    public GameObject pausePanel;                               //Store a reference to the Game Object PausePanel 
    public GameObject statsPanel;

    public void ShowOptionsPanel()
    {
        optionsPanel.SetActive(true);
        optionsTint.SetActive(true);
    }

    public void HideOptionsPanel()
    {
        optionsPanel.SetActive(false);
        optionsTint.SetActive(false);
    }

    public void ShowStatsPanel()
    {
        statsPanel.SetActive(true);
        optionsTint.SetActive(true);
    }

    public void HideStatsPanel()
    {
        statsPanel.SetActive(false);
        optionsTint.SetActive(false);
    }

    /// <summary>
    /// The main menu uses no tint, so these leave it alone.
    /// </summary>
    public void ShowMenu()
    {
        menuPanel.SetActive(true);
    }

    public void HideMenu()
    {
        menuPanel.SetActive(false);
    }

    public void ShowPausePanel()
    {
        pausePanel.SetActive(true);
        optionsTint.SetActive(true);
    }

    public void HidePausePanel()
    {
        pausePanel.SetActive(false);
        optionsTint.SetActive(false);
    }
}
