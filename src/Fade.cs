/*
 * Holds inspector-set fade settings: opacity bounds, speed, a stop threshold and the target
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
public class Fade : MonoBehaviour {

    public float minimum = 0;
    public float maximum = 1;
    public bool faded = false;
    public float speed = 5f;
    public float threshold = float.Epsilon;
    public SpriteRenderer sprite;
}
