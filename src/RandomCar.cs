using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Gives each car a random sprite, then pauses its animation for a random time whenever something
/// enters its trigger.
/// </summary>
public class RandomCar : MonoBehaviour {

    private int spriteIndex = 0;            //Index of sprite(Number of car) 
    public Sprite[] spriteArray;            //Array with cars
    public Animator animator;
    
    /// <summary>
    /// Searching car component.
    /// </summary>
    void Start () {
        animator = gameObject.GetComponent<Animator>();
        for (int x = 0; x < spriteArray.Length; x++)
        {
            // The int overload of Random.Range excludes the upper bound, so the index stays within
            // 0 to Length-1. The loop keeps only the last pick.
            spriteIndex = Mathf.RoundToInt(Random.Range(0, spriteArray.Length));
            gameObject.GetComponent<SpriteRenderer>().sprite = spriteArray[spriteIndex];
        }
    }
    /// <summary>
    /// Car animator colider: start random car in random cout of second 
    /// and disable machine animation. 
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        // With the animator off, the car stays still until WaitAnim turns it back on.
        animator.enabled = false;
        if(animator.enabled == false)
        {
            StartCoroutine("WaitAnim");
        }
    }
    public IEnumerator WaitAnim()
    {
        for (int x = 0; x < spriteArray.Length; x++)
        {
            spriteIndex = Mathf.RoundToInt(Random.Range(0, spriteArray.Length));
            gameObject.GetComponent<SpriteRenderer>().sprite = spriteArray[spriteIndex];
        }
        // The upper bound is excluded, so the pause is 1, 2 or 3 whole seconds.
        yield return new WaitForSeconds(Random.Range(1, 4));
        animator.enabled = true;
    }

}
