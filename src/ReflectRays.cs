using JetBrains.Annotations;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(LineRenderer))]

public class ReflectRays : MonoBehaviour
{
    /// <summary>
    /// The length of the drawn segment when the first ray hits nothing.
    /// </summary>
    private const int NoHitLength = 3;
    private int currentReflections;
    /// <summary>
    /// Caps the recursion depth in ReflectFurther so a ray caught between cars cannot recurse
    /// without end.
    /// </summary>
    private int maxReflections = 150;
    private int defaultRayDistance = 3;

    /// Different edit objects
    public GameObject[] notActiveScene;
    public GameObject activeScene;
    public GameObject activeScene2;
    public GameObject activateAnim;
    public GameObject rayObj;
    public GameObject rayObj2;
    public GameObject levelHide;
    public GameObject arrow1;
    public GameObject arrow2;
   
    
    /// Start and end points for laser
    [SerializeField]
    private Vector2 startPoint;

    [SerializeField]
    private Vector2 direction;


    private List<Vector3> Points;

    private LineRenderer lr;
    
    public static bool test;
    
    /// <summary>
    /// Start with laser vectors 
    /// </summary>
    void Start()
    {
        Points = new List<Vector3>();
        lr = transform.GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Calculate vector and reflect ray 
    /// </summary>
    void Update()
    {
        // The direction is the vector from startPoint towards the direction point, not the raw
        // direction field, and it reaches only defaultRayDistance units.
        var hitInit = Physics2D.Raycast(startPoint, (direction - startPoint).normalized, defaultRayDistance);

        // The path is rebuilt from scratch every frame, so the reflection count and the point list
        // start empty each time.
        currentReflections = 0;

        Points.Clear();
        Points.Add(startPoint);

        if (hitInit)
        {
            ReflectFurther(startPoint, hitInit);
        }

        else 
        {
            Points.Add(startPoint + (direction - startPoint).normalized * NoHitLength);
        }

        // positionCount must be set before SetPositions, or the LineRenderer keeps old vertices or
        // drops new ones.
        lr.positionCount = Points.Count;
        lr.SetPositions(Points.ToArray());

    }

    /// <summary>
    /// Reflect ray while coliding car 
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="hitData"></param>
    private void ReflectFurther(Vector2 origin, RaycastHit2D hitData)
    {
        // The check uses "greater than", so up to maxReflections + 1 hits get added.
        if (currentReflections > maxReflections)
        {
            return;
        }

        /// Add vector in the collison point
        Points.Add(hitData.point);
        // Only surfaces tagged Car reflect the ray; any other hit ends the line at the hit point.
        currentReflections++;

        /// Get normal vectors
        var inDir = (hitData.point - origin).normalized;
        // Example: inDir (1,0) hitting a surface with normal (-1,0) reflects to (-1,0).
        var outDir = Vector2.Reflect(inDir, hitData.normal);
        
        /// Get car object by car tag 
        if (hitData.collider.CompareTag("Car"))
        {
            /// Get win point
            var hitNext = Physics2D.Raycast(hitData.point + outDir * 0.0001f, outDir * 100, defaultRayDistance);

            // The next ray starts 0.0001 units along outDir so it does not hit the same collider
            // again at distance zero.
            if (hitNext)
            {
                // The recursion runs first, so the whole path is drawn before the finish check.
                ReflectFurther(hitData.point, hitNext);

                /// Get finish lins with trigger
                if (hitNext.collider.CompareTag("Finish") && !GameController.freeze)
                {
                    if(GameController.level == 1)
                    {
                        Destroy(arrow1);  /// In first level destroy arrows 
                        Destroy(arrow2);
                    }
                    
                    /// Activate win animation
                    activateAnim.GetComponent<Animator>().enabled = true;

                    /// Disable not active scene objects
                    for(int x = 0; x < notActiveScene.Length; x++)
                    {
                        notActiveScene[x].SetActive(false);
                    }

                    // Freeze stays set until the win coroutines clear it, so the win steps run once.
                    GameController.freeze = true;
                    
                    /// Change activate anim object layer in Canvas
                    activateAnim.GetComponent<SpriteRenderer>().sortingLayerName = "ItemLayer2";
                    activateAnim.GetComponent<SpriteRenderer>().sortingOrder = 1;
                    
                    /// Start Win coroutines
                    for (int x = 0; x < notActiveScene.Length; x++)
                    {
                        notActiveScene[x].SetActive(false);
                    }
                    StartCoroutine("WaitWin");
                    StartCoroutine("ShowLevel");
                }
            }

            else
            {
                /// Ray reflect
                Points.Add(hitData.point + outDir * defaultRayDistance);
            }
        }
    }

    public static bool fadeCheck;

    /// <summary>
    /// Wait some time and hiding laser
    /// </summary>
    public IEnumerator WaitWin()
    {
        yield return new WaitForSeconds(1);
        // The laser is hidden after 1 second, the level is removed at 3 seconds, and ShowLevel
        // also shows the next scene at 3 seconds.
        StartCoroutine("WaitWin2");
    }

    public IEnumerator WaitWin2()
    {
        fadeCheck = true;
        rayObj.GetComponent<LineRenderer>().enabled = false;
        rayObj2.GetComponent<LineRenderer>().enabled = false;
        yield return new WaitForSeconds(2);
        Destroy(levelHide);
        GameController.freeze = false;
        GameController.touchCount = 0;
        activateAnim.GetComponent<Animator>().enabled = false;
    }
    
    public IEnumerator ShowLevel()
    {
        // Resets the same state as WaitWin2, around the same time.
        yield return new WaitForSeconds(3);
        activeScene2.SetActive(true);
        GameController.freeze = false;
        GameController.touchCount = 0;
    }
	
	public Vector3 scaleV;	
}
