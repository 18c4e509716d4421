/*
 * Lets the first touch drag this object's 2D body. A touch that begins on its collider records the
 * finger-to-object offset. Later moves place the body at the finger minus that offset. Lifting the
 * finger makes the body kinematic again, and it stays kinematic while not held.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class DragScript : MonoBehaviour {

    /// <summary>
    /// Stores the grab offset so the object keeps its grip point instead of snapping its centre to
    /// the finger. For example, a touch at x 2.5 on an object at x 2 gives 0.5, so a finger at 4
    /// puts the object at 3.5.
    /// </summary>
    float deltaX, deltaY;
    bool moveAllowed;
    bool thisColTouched;
    Rigidbody2D rb;

	void Awake () {

         rb = GetComponent<Rigidbody2D>();
        rb.isKinematic = true;
		
	}
	
	void Update () {

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(touch.position);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // OverlapPoint returns a collider at the touch point, and the grab counts only
                    // when it is this object's collider.
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos))
                    {
                        thisColTouched = true;
                        moveAllowed = true;
                        rb.isKinematic = false;

                        deltaX = touchPos.x - transform.position.x;
                        deltaY = touchPos.y - transform.position.y;
                    }
                    break;

                case TouchPhase.Moved:

                    // The drag moves the body only while the finger is still over this collider.
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos))
                        if(moveAllowed && thisColTouched)
                        {
                            rb.MovePosition(new Vector2(touchPos.x - deltaX, touchPos.y - deltaY));
                        }

                    break;

                // Setting the body back to kinematic stops physics forces from moving the released
                // object.
                case TouchPhase.Ended:
                    moveAllowed = true;
                    thisColTouched = false;
                    rb.isKinematic = true;
                    break;
            }
        }
    }

    
}
