using UnityEngine;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour {
    public GameObject restartLevel;
    
    /// <summary>
    /// Just restarting scene and set all variables to first level
    /// </summary>
    public void RestartScene(){
        // LoadScene finishes on a later frame, so the static values set below are already in place
        // when the reloaded scene starts.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        GameController.touchCount = 0;
        // Sets the level to 0, but a SetLvl in the loaded scene will overwrite it on its next
        // Update.
        GameController.level = 0;
        GameController.freeze = false;
    }
}
