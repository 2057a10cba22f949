/*
 * Turns mouse input and the first touch into one-frame gesture flags. Each Update clears the tap
 * and swipe flags, records the press position, and on release classifies the movement. The larger
 * axis picks the direction, and the length compared with m_swipeSensitive picks tap or swipe. The
 * flags stay true only during the frame of release, so readers must check them in that same frame.
 */
using UnityEngine;

public class SwipeManager : MonoSingleton<SwipeManager>
{
    bool tap;

    bool swipeLeft;

    bool swipeRight;

    bool swipeUp;

    bool swipeDown;

    bool swipe;

    bool isDraging;

    bool isPressing;

    Vector2 startTouch;

    Vector2 swipeDelta;

    Vector2 lastTouch;

    float sumPushTime;

    float sumPressingTime;

    bool isSwiping;

    [SerializeField]
    private float m_swipeSensitive = 25;

    public bool IsDraging
    {
        get { return isDraging; }
    }

    public Vector2 SwipeDelta
    {
        get { return swipeDelta; }
    }

    public bool Tap
    {
        get { return tap; }
    }

    public bool SwipeLeft
    {
        get { return swipeLeft; }
    }

    public bool SwipeRight
    {
        get { return swipeRight; }
    }

    public bool SwipeUp
    {
        get { return swipeUp; }
    }

    public bool SwipeDown
    {
        get { return swipeDown; }
    }

    public bool Swipe
    {
        get { return swipe; }
    }

    public bool Pressing
    {
        get { return isPressing; }
    }

    public void SetSwipeSensitive(float sensitive)
    {
        m_swipeSensitive = sensitive;
    }

    void Update()
    {
        tap = swipeLeft = swipeRight = swipeUp = swipeDown = swipe = false;

        //PC Control
        if (Input.GetMouseButtonDown(0))
        {
            startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            lastTouch = Input.mousePosition;
            Vector2 delta = lastTouch - startTouch;
            float x = delta.x;
            float y = delta.y;
            // Ties go to the vertical axis, and a direction is set even for a tap. For example, a
            // 3-pixel drag to the right sets both swipeRight and tap, and no movement at all sets
            // swipeUp and tap.
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                if (x < 0)
                {
                    swipeLeft = true;
                }
                else
                {
                    swipeRight = true;
                }
            }
            else
            {
                if (y < 0)
                {
                    swipeDown = true;
                }
                else
                {
                    swipeUp = true;
                }
            }

            if (delta.magnitude <= m_swipeSensitive)
            {
                tap = true;
            }
            else
            {
                swipe = true;
            }
        }

        //Touch
        if (Input.touchCount > 0)
        {
            // Only the first touch is read. It shares startTouch with the mouse path, so a mouse
            // press and a touch overwrite each other's start point.
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                lastTouch = Input.touches[0].position;
                Vector2 delta = lastTouch - startTouch;
                float x = delta.x;
                float y = delta.y;
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    if (x < 0)
                    {
                        swipeLeft = true;
                    }
                    else
                    {
                        swipeRight = true;
                    }
                }
                else
                {
                    if (y < 0)
                    {
                        swipeDown = true;
                    }
                    else
                    {
                        swipeUp = true;
                    }
                }

                if (delta.magnitude <= m_swipeSensitive)
                {
                    tap = true;
                }
                else
                {
                    swipe = true;
                }
            }
        }
    }

    /// <summary>
    /// 조이스틱, 각종 터치패드 버튼 UI 등이 씬 변환 시 Deactivate될 수 있으므로 씬 변환시 꼬일 수 있는 조건들을 초기화 해줌.
    /// </summary>
    public void ResetAll()
    {
        // lastTouch is not cleared, but the next release overwrites it before it is read.
        startTouch = swipeDelta = Vector2.zero;

        isDraging = false;
        isPressing = false;

        sumPressingTime = 0;
        sumPushTime = 0;

        tap = swipeLeft = swipeRight = swipeUp = swipeDown = swipe = false;
    }
}
