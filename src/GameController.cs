/*
 * Holds game-wide static state shared by the other scripts: touch count, two touch flags, a freeze
 * flag and the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    public static int touchCount = 0;
    public static bool firstTouch = false;
    public static bool secondTouch = false;
    public static bool freeze = false;
    public static int level = 1;
    public GameObject hand;
    public GameObject arrow;
    public GameObject arrow2;
	
    /// <summary>
    /// Hiding in first level handle and show arows
    /// </summary>
    void Update () {
        // Checked every frame, so while both touch flags are true in level 1 the hand stays hidden
        // and both arrows shown.
        if(firstTouch == true && secondTouch == true && level == 1)
        {
            hand.SetActive(false);
            arrow.SetActive(true);
            arrow2.SetActive(true);
        }
	}
}
