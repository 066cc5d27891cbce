using UnityEngine;

/// <summary>
/// Class to work with panels 
/// </summary>
public class SwitcherToPanels : MonoBehaviour
{
    public GameObject[] ShowPanel;
    public GameObject[] HidePanel;

    public void ShowPanelF()
    {
        /// Enable some panels on canvas 

        for(int x = 0; x < ShowPanel.Length; x++)
        {
            ShowPanel[x].SetActive(true);
        }
    }

    /// <summary>
    /// Works on ShowPanel, not HidePanel, so it turns off the panels that ShowPanelF turns on.
    /// </summary>
    public void HidePanelF()
    {
        /// Disable some panels on canvas

        for (int x = 0; x < ShowPanel.Length; x++)
        {
            ShowPanel[x].SetActive(false);
        }
    }

    /// <summary>
    /// Turns panels on first, then off, so a panel listed in both arrays ends up hidden.
    /// </summary>
    public void ShowHideF(){
        /// Integration functions in one cycle

        for(int x = 0; x < ShowPanel.Length; x++){
            ShowPanel[x].SetActive(true);
        }

        for (int x = 0; x < HidePanel.Length; x++){
            HidePanel[x].SetActive(false);
        }
    }
}
