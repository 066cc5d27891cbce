/*
 * Copies the shared level and touch count into two UI labels every frame, keeping them current.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextParser : MonoBehaviour {

    public Text levelText;
    public Text touchText;

	/// <summary>
	/// Parse text with variables
	/// </summary>
	void Update () {
        levelText.text = GameController.level.ToString();
        touchText.text = GameController.touchCount.ToString();
	}
}
