using UnityEngine;

/// <summary>
/// Turns a touch swipe up or down into DriveScript's SwipedUp or SwipedDown; sideways drags are
/// DriveScript's own.
/// </summary>
public class SwipeScript : MonoBehaviour
{
    Vector2 startPos;
    bool swiping;
    DriveScript ds;

    void Start()
    {
        ds = GetComponent<DriveScript>();
    }

    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            startPos = touch.position;
            swiping = true;
            return;
        }
        float dx = touch.position.x - startPos.x;
        float dy = touch.position.y - startPos.y;
        if (swiping && Mathf.Abs(dy) > Mathf.Abs(dx) && Mathf.Abs(dy) > Screen.height / 10f)
        {
            swiping = false;
            if (dy > 0)
            {
                ds.SwipedUp();
            }
            else
            {
                ds.SwipedDown();
            }
        }
    }
}
