/*
 * Turns mouse button 0 and the Escape key into gesture flags that csInputBase exposes: taps,
 * swipes and drags from the button, and short or long presses of back. Update handles back first,
 * then the mouse. A press released within m_MinDragNeedTime becomes a tap or a swipe, depending on
 * how far the pointer moved. A press held longer sets drag flags once the pointer is far enough
 * from where it went down. Back presses are counted and timed from the first downstroke, and a
 * long press opens the platform menu through OVRManager instead of setting a flag.
 */
using UnityEngine;

public class csGearVRInput : csInputBase 
{
    protected enum eBackButtonAction
    {
        NONE,
        DOUBLE_TAP,
        SHORT_PRESS,
        LONG_PRESS
    }

    /// <summary>
    /// Uses real time, so Time.timeScale changes do not shift the split between a tap and a drag.
    /// </summary>
    private float m_MouseDownTime = 0;
    /// <summary>
    /// Releases before this many seconds give taps or swipes; after it, movement counts as a drag,
    /// and a release produces no tap.
    /// </summary>
    public float m_MinDragNeedTime = 0.5f;

    // settings/tweaks
    private float doubleTapDelay = 0.25f;
    /// <summary> Must hold back for this many seconds before a "short press" </summary>
    private float shortPressDelay = 0.25f;
    /// <summary> Must hold back for this many seconds before a "long press" </summary>
    private float longPressDelay = 0.75f;

    // state vars
    private int downCount;
    /// <summary> Track the number of UP keystrokes (many may be unhandled) </summary>
    private int upCount;
    /// <summary> Will hold down button until up event occurs, for "long-press" handling, where each rapid keypress does not help towards that goal </summary>
    private bool waitForUp;
    /// <summary>
    /// Real time of the first downstroke in the current sequence, or -1 when no sequence is open;
    /// short, double and long presses are all timed from it.
    /// </summary>
    private float initialDownTime = -1;

    private Vector3 swipeMoveAmountMouse;
    private Vector3 dragMoveAmountMouse;
    /// <summary>
    /// Screen-pixel thresholds: a release closer than 25 to the press point is a tap, and a held
    /// pointer must be more than 100 away to drag.
    /// </summary>
    public float minSwipeMovMagnitudeMouse = 25;
    public float minDragMovMagnitudeMouse = 100;
    private Vector3 moveAmountMouse;

    private enum TouchState
    {
        Init,
        Down,
        Stationary,
        Move,
        Up
    };
    /// <summary>
    /// Starts at Init, the enum's default, so the first Update clears all flags.
    /// </summary>
    private TouchState touchState;

    void Update()
    {
        HandleBackButton();
        HandleMouseButton();
    }

    private void HandleMouseButton()
    {
        if (Input.GetMouseButtonDown(0))
        {
            swipeMoveAmountMouse = Input.mousePosition;
            dragMoveAmountMouse = Input.mousePosition;
            touchState = TouchState.Down;
            m_MouseDownTime = Time.realtimeSinceStartup;
        }

        if (touchState == TouchState.Down)
        {
            if (Time.realtimeSinceStartup - m_MouseDownTime < m_MinDragNeedTime)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    // The vector is press minus release, so its signs are inverted and positive x
                    // means the pointer moved left. Example: press at (300, 200) and release at
                    // (100, 210) give (200, -10), of length about 200, which is above 25; x
                    // dominates and is positive, so leftswipe is set.
                    swipeMoveAmountMouse -= Input.mousePosition;
                    if (swipeMoveAmountMouse.magnitude < minSwipeMovMagnitudeMouse)
                        singletap = true;
                    else
                    {
                        swipeMoveAmountMouse.Normalize();
                        if (Mathf.Abs(swipeMoveAmountMouse.x) > Mathf.Abs(swipeMoveAmountMouse.y))
                        {
                            if (swipeMoveAmountMouse.x > 0)
                            {
                                leftswipe = true;
                            }
                            else
                            {
                                rightswipe = true;
                            }
                        }
                        else
                        {
                            if (swipeMoveAmountMouse.y > 0)
                            {
                                downswipe = true;
                            }
                            else
                            {
                                upswipe = true;
                            }
                        }
                    }
                    // Returning to Init makes the next Update clear every flag, so a gesture flag
                    // stays true from this frame until that clearing pass.
                    touchState = TouchState.Init;
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    // Measured from the press point, not the previous frame, so the drag direction
                    // reflects total displacement.
                    moveAmountMouse = dragMoveAmountMouse - Input.mousePosition;

                    // Drag flags are only set here and never cleared while the button is held, so
                    // several directions can be true together until the release is processed.
                    if (moveAmountMouse.magnitude > minDragMovMagnitudeMouse)
                    {
                        moveAmountMouse.Normalize();

                        if (Mathf.Abs(moveAmountMouse.x) > Mathf.Abs(moveAmountMouse.y))
                        {
                            if (moveAmountMouse.x > 0)
                            {
                                leftdrag = true;
                            }
                            else
                            {
                                rightdrag = true;
                            }
                        }
                        else
                        {
                            if (moveAmountMouse.y > 0)
                            {
                                downdrag = true;
                            }
                            else
                            {
                                updrag = true;
                            }
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    touchState = TouchState.Init;
                }
            }
        }
        else if (touchState == TouchState.Init)
        {
            singletap = false;
            leftswipe = false;
            rightswipe = false;
            upswipe = false;
            downswipe = false;

            leftdrag = false;
            rightdrag = false;
            updrag = false;
            downdrag = false;
        }
    }

    /// <summary>
    /// shortback is true only in the frame a short press is recognised; a double tap and every
    /// other result clear it.
    /// </summary>
    private void HandleBackButton()
    {
        // handle back button
        eBackButtonAction action = HandleBackButtonState();
        if (action == eBackButtonAction.SHORT_PRESS)
        {
            shortback = true;
        }
        else if (action == eBackButtonAction.LONG_PRESS)
        {
            shortback = false;
            OVRManager.PlatformUIGlobalMenu();
        }
        else
        {
            shortback = false;
        }
    }

    /// <summary>
    /// Clears the press sequence before returning the action; after a long press it sets waitForUp,
    /// so the still-held key is ignored until it is released.
    /// </summary>
    private eBackButtonAction ResetAndSendAction(eBackButtonAction action)
    {
        downCount = 0;
        upCount = 0;
        initialDownTime = -1;
        waitForUp = false;

        if (action == eBackButtonAction.LONG_PRESS)
        {
            waitForUp = true;
        }

        return action;
    }

    /// <summary>
    /// Classifies back presses over several frames from down and up counts and the time since the
    /// first downstroke. Example: a press at 10.00 s and a release at 10.10 s give 1 down and 1 up
    /// with delta 0.10, which is too early for a short press and not a double tap, so nothing is
    /// returned. The counts are kept, and on the first frame after 10.25 s the released branch sees
    /// delta above 0.25 and returns SHORT_PRESS. A second press at 10.15 s released at 10.20 s
    /// instead gives 2 and 2 within 0.25 s, so DOUBLE_TAP is returned.
    /// </summary>
    private eBackButtonAction HandleBackButtonState()
    {
        // HOLD-BACK-for-longpress is configured, so hold down until a long action occurs
        if (waitForUp)
        {
            // still waiting for an up event to happen
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKey(KeyCode.Escape))
            {
                return eBackButtonAction.NONE;
            }
            else
            {
                // allow key presses again
                waitForUp = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // track the downstrokes
            downCount++;

            if (downCount == 1)
            {
                initialDownTime = Time.realtimeSinceStartup;
            }
        }
        else if (downCount > 0)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                // track auto-repeated downstrokes
                if (downCount <= upCount)
                    downCount += 1;

                // A key held past longPressDelay, counted from the first downstroke of the
                // sequence, returns LONG_PRESS.
                float delta = Time.realtimeSinceStartup - initialDownTime;

                if (delta > longPressDelay)
                {
                    return ResetAndSendAction(eBackButtonAction.LONG_PRESS);
                }
            }
            else
            {
                bool valid = initialDownTime >= 0;

                if (valid)
                {
                    // key IS up, and while downCount > 0

                    // track key-up events
                    if (upCount < downCount)
                        upCount += 1;

                    // doubleTapDelay and shortPressDelay are both 0.25, so the final branch that
                    // resets with NONE runs only when delta is exactly 0.25; any other count or
                    // timing returns nothing and keeps its counts.
                    float delta = Time.realtimeSinceStartup - initialDownTime;

                    // weird, but could happen before the other... just for sanity checking mostly
                    if (delta < doubleTapDelay)
                    {
                        if (downCount == 2 && upCount == 2)
                        {
                            return ResetAndSendAction(eBackButtonAction.DOUBLE_TAP);
                        }
                    }
                    else if (delta > shortPressDelay)
                    {

                        if (downCount == 1 && upCount == 1)
                        {
                            return ResetAndSendAction(eBackButtonAction.SHORT_PRESS);
                        }

                    }
                    else if (delta < longPressDelay)
                    {
                        // default/just for completeness, not really used now
                        return ResetAndSendAction(eBackButtonAction.NONE);
                    }
                }
            }
        }


        return eBackButtonAction.NONE;
    }
}
