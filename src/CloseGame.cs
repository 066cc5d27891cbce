using UnityEngine;
/// <summary>
/// Attached to a UI element so a button can call CloseApp.
/// </summary>
public class CloseGame : MonoBehaviour {
    /// <summary>
    /// Function to close the app
    /// </summary>
    public void CloseApp(){
        // Has no effect in the editor; it only closes a built player.
        Application.Quit ();
    }
}
