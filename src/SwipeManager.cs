/*
 * Turns mouse input into swipeDir each frame. A press records the start, a held button sets the
 * direction by the dominant axis once the pointer is more than MinSwipeDistance away, and a
 * release resets it to Null.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
    public static SwipeManager sharedInstance;

    public SwipeDirection swipeDir = SwipeDirection.Null;

    public float MinSwipeDistance = 50;

    private Vector2 startPos;

    void Awake()
    {
        sharedInstance = this;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            if (Vector2.Distance(Input.mousePosition, startPos) > MinSwipeDistance)
            {
                float x = Input.mousePosition.x - startPos.x;
                float y = Input.mousePosition.y - startPos.y;
                // Equal offsets count as vertical. Example: from (0,0) to (-200,0) the distance is
                // 200 > 50, and x is dominant and negative, so Left.
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    swipeDir = x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
                }
                else
                {
                    swipeDir = y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
                }
            }
        }
        else
        {
            swipeDir = SwipeDirection.Null;
        }
    }
}
