/*
 * Moves a sprite with the mouse along one axis while GameController.freeze is false, with the
 * other axis held at the sprite's current coordinate. Dragging makes the body non-kinematic and
 * moves it toward the cursor; releasing makes it kinematic again. Each press increments
 * GameController.touchCount, and any collision makes the body static.
 */
using UnityEngine;

public class DragSprites: MonoBehaviour
{
	Rigidbody2D rb;
	public Vector2 savePos;
	public bool checkCol;

	public enum GetDirection{directionX, directionY}
	public GetDirection Direction;
	
	public void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	public void OnMouseDrag()
	{
		if (!GameController.freeze)
		{
			rb.isKinematic = false;
			rb.constraints = RigidbodyConstraints2D.None;
			// The first drag sets both touch flags once.
			if (!GameController.firstTouch)
			{
				GameController.firstTouch = true;
				GameController.secondTouch = true;
			}

				if (Direction == GetDirection.directionX)
				{
					checkCol = false;
					// Only x moves, so with the sprite at (2,5) and the cursor at world (7,9), the
					// target is (7,5).
					Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					mousePos.z = gameObject.transform.position.z;
					mousePos.y = gameObject.transform.position.y;
					rb.MovePosition(mousePos);

					if (checkCol == true)
					{
						transform.position = savePos;
					}
				}
				else if (Direction == GetDirection.directionY)
				{
					checkCol = false;
					Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					mousePos.z = gameObject.transform.position.z;
					mousePos.x = gameObject.transform.position.x;
					rb.MovePosition(mousePos);
				}
		}
	}

	public void OnMouseUp()
	{
		checkCol = false;
		rb.isKinematic = true;
		rb.constraints = RigidbodyConstraints2D.None;
	}

	public void OnMouseDown()
	{
		GameController.touchCount++;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		// A collision freezes the body in place and records where it stopped.
		rb.bodyType = RigidbodyType2D.Static;
		savePos = gameObject.transform.position;
		transform.position = savePos;
	}
}
