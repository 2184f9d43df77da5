using UnityEngine;

/// <summary>
/// Follows the finger: while it is down, a drag past minSwipeLength sets the direction by its
/// larger axis; once it lifts the direction goes back to None.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    public static Swipe swipeDirection;

    public float minSwipeLength = 50f;

    private bool isTouching;
    private Vector2 startPosition;

    void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            isTouching = false;
            swipeDirection = Swipe.None;
            return;
        }
        if (!isTouching)
        {
            isTouching = true;
            startPosition = Input.mousePosition;
            return;
        }

        Vector2 delta = (Vector2)Input.mousePosition - startPosition;
        if (delta.magnitude < minSwipeLength)
        {
            return;
        }
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            swipeDirection = delta.x > 0 ? Swipe.Right : Swipe.Left;
        }
        else
        {
            swipeDirection = delta.y > 0 ? Swipe.Up : Swipe.Down;
        }
    }
}
