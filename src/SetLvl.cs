/*
 * Overwrites the shared level with this object's setLvl value every frame.
 */
using UnityEngine;

public class SetLvl : MonoBehaviour {

    public GameObject setLevelObj;
    public int setLvl;

    void Update () {
        GameController.level = setLvl;
    }
}
