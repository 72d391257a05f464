/*
 * Turns a press, drag and release on this object into a swipe. Drag deltas are summed while the
 * press lasts, and on release the total is converted to inches by pixel density; it must be both
 * long enough and fast enough. The dominant axis picks Up, Down, Left or Rigth, and a message such
 * as SwipeLeft is sent to the target, which does not need to handle it. The outcome is also drawn
 * on screen.
 */
using UnityEngine;

public class UISwipe : MonoBehaviour
{
    const string prefixFunction = "Swipe";
    const float MINIMUM_SWIPE_DISTANCE_IN_INCHES = 0.05f; // one inch = 2.54 centimers
    const float MAXIMUM_SWIPE_TIME_IN_SECONDS = 0.1f;
    const float MINIMUMSPEED = 0.5f;   // setup in pixels densty pr second. as soon the pr inch pr sec is under this, it willnot be accepted

    [SerializeField]
    GameObject target;

    enum Direction
    {
        Up = 0,
        Down,
        Left,
        Rigth
    }
    float swipeTime;
    Vector2 swipe;

    string debugstring;

    void OnDrag(Vector2 delta)
    {
        swipe += delta;
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            swipe = Vector2.zero;
            // Holds the press start time, and on release it becomes the press duration in seconds.
            swipeTime = Time.time;
        }
        else
        {
            swipeTime = Time.time - swipeTime;
            TranslateToSwipeDirection();
        }
    }

    void TranslateToSwipeDirection()
    {
        if ((swipe / DeviceInfo.pixelDensity).magnitude < MINIMUM_SWIPE_DISTANCE_IN_INCHES)
        {
            Debug.LogWarning("Not long enought " + (swipe / DeviceInfo.pixelDensity).magnitude);
            debugstring = "Not long enought " + (swipe / DeviceInfo.pixelDensity).magnitude;
            return;
        }
        // Speed is in inches per second: 0.1 inch over 0.5 seconds gives 0.2, which is below 0.5,
        // so the swipe is rejected.
        if ((swipe / DeviceInfo.pixelDensity).magnitude / swipeTime < MINIMUMSPEED)
        {
            Debug.LogWarning("To slow " + (swipe / DeviceInfo.pixelDensity).magnitude / swipeTime);
            debugstring = "To slow " + (swipe / DeviceInfo.pixelDensity).magnitude / swipeTime + ", magnitude:" + (swipe / DeviceInfo.pixelDensity).magnitude+"/" + swipeTime;
            return;

        }
        Direction direction;

        // A tie between the axes falls to the vertical branch, so a drag of (5, 5) counts as Up.
        if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
        {
            if (swipe.x > 0)
            {
                direction = Direction.Rigth;
            }
            else
            {
                direction = Direction.Left;
            }
        }
        else
        {
            if (swipe.y > 0)
            {
                direction = Direction.Up;
            }
            else
            {
                direction = Direction.Down;
            }
        }
        debugstring = "OKSwipe" + direction;
        target.SendMessage(prefixFunction + direction, gameObject, SendMessageOptions.DontRequireReceiver);
        Debug.Log(prefixFunction + direction);
    }

    void OnGUI()
    {
        GUI.Label(new Rect(130, 10, 200, 200), debugstring);
    }
}
