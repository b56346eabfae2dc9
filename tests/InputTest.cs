/*
 * Drives the touchpad reader through the host's mouse and key setters and checks its gesture flags
 * against time and distance thresholds. Touch and Back each step one frame so the press registers,
 * run the rest of the hold, then release and step once more, so every flag is read in the frame
 * the gesture ends. The constructor starts the menu scene and runs it briefly so
 * csInputBase.Instance exists and is updating before any gesture.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The touchpad and back key as the host feeds them, read the frame the gesture ends.
/// </summary>
public class InputTest : GameTest
{
    private readonly csInputBase m_Input;

    public InputTest()
    {
        Start("MainMenu");
        m_Input = csInputBase.Instance;
        Do("wait 0.1");
    }

    private void Touch(Vector3 from, Vector3 to, float seconds)
    {
        Input.mousePosition = from;
        Input.SetMouseButton(true);
        Engine.Step();
        // One frame is taken off because the step above already counted, so the whole hold lasts
        // the given seconds; 0.48 s and 0.52 s then fall on either side of the tap limit checked
        // below.
        Engine.Run(seconds - Engine.FrameTime);
        Input.mousePosition = to;
        Input.SetMouseButton(false);
        Engine.Step();
    }

    private void Back(float seconds)
    {
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Engine.Run(seconds - Engine.FrameTime);
        Input.SetKey(KeyCode.Escape, false);
        Engine.Step();
    }

    [Fact]
    public void TapsSwipesAndDragsFollowTheirThresholds()
    {
        // A 24-unit move still counts as a tap, while the 26-unit moves below are swipes, so the
        // distance limit lies between 24 and 26.
        Touch(Vector3.zero, new Vector3(24, 0, 0), 0.48f);
        Assert.True(m_Input.SingleTap);
        // The tap flag lasts a single frame.
        Engine.Step();
        Assert.False(m_Input.SingleTap);

        Touch(Vector3.zero, Vector3.zero, 0.52f);
        Assert.False(m_Input.SingleTap);

        // The swipe direction follows the move from the start point to the end point, so a move
        // from x 26 to 0 is a left swipe and not a tap.
        Touch(new Vector3(26, 0, 0), Vector3.zero, 0.1f);
        Assert.True(m_Input.LeftSwipe && !m_Input.SingleTap);
        Touch(Vector3.zero, new Vector3(26, 0, 0), 0.1f);
        Assert.True(m_Input.RightSwipe);
        Touch(new Vector3(0, 26, 0), Vector3.zero, 0.1f);
        Assert.True(m_Input.DownSwipe);
        Touch(Vector3.zero, new Vector3(0, 26, 0), 0.1f);
        Assert.True(m_Input.UpSwipe);

        Input.mousePosition = Vector3.zero;
        Input.SetMouseButton(true);
        // A drag needs a long enough hold: after 0.4 s the step at x -150 is not yet a left drag,
        // but 0.2 s more makes it one.
        Engine.Run(0.4f);
        Input.mousePosition = new Vector3(-150, 0, 0);
        Engine.Step();
        Assert.False(m_Input.LeftDrag);
        Engine.Run(0.2f);
        Assert.True(m_Input.LeftDrag);
        Input.mousePosition = new Vector3(0, 90, 0);
        Engine.Step();
        // A vertical offset of 90 gives neither up nor down drag, while -150 gives a down drag.
        Assert.False(m_Input.UpDrag || m_Input.DownDrag);
        Input.mousePosition = new Vector3(0, -150, 0);
        Engine.Step();
        Assert.True(m_Input.DownDrag);
        Input.SetMouseButton(false);
        // Releasing the button clears both drag flags within 0.04 s.
        Engine.Run(0.04f);
        Assert.False(m_Input.DownDrag || m_Input.LeftDrag);
    }

    [Fact]
    public void BackIsAShortPressOver025SecondsAndTheGlobalMenuOver075()
    {
        Printed();
        Back(0.3f);
        // A 0.3 s hold is a short back press that lasts one frame; a 1 s hold is not, and prints
        // the global menu request exactly once, after which a short press works again.
        Assert.True(m_Input.ShortBack);
        Engine.Step();
        Assert.False(m_Input.ShortBack);

        Back(1);
        Assert.False(m_Input.ShortBack);
        Assert.Equal(1, Count(Printed(), "[platform] global menu"));
        Back(0.3f);
        Assert.True(m_Input.ShortBack);
    }
}
