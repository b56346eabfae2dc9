/*
 * Drives the game from text commands between frames. The constructor registers the scenes, loads
 * the first one and steps once. Execute turns each command into simulated input (mouse position
 * and button, keys, axis, Escape, head angles), then advances the Engine so the game reacts before
 * the next command arrives. m_Gazed is the state shared by Gaze and Press: Gaze sends pointer exit
 * and enter events as it moves, and Press sends pointer-down or a button click to whatever it
 * holds. Show builds a text snapshot of the scene, the game state and the visible UI.
 */
using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's host part: starts the first scene and turns typed commands into device input
/// between frames, with the event system's gaze on a named object.
/// </summary>
public class Host
{
    /// <summary>
    /// The object the simulated gaze rests on; null after an empty gaze command or when the name
    /// was not found.
    /// </summary>
    private GameObject m_Gazed;

    public Host(string firstScene = "Logo")
    {
        // Registration has to come first, so the scene name given to LoadScene already has a
        // builder.
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
        Engine.Step();
    }

    /// <summary>
    /// Runs one command line; false once the program quits.
    /// </summary>
    public bool Execute(string line)
    {
        // Splits into at most two parts, the command word and the rest of the line, so "look 90
        // -10" gives "look" and "90 -10"; a blank line gives no words and falls to the empty case.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words.Length == 0 ? string.Empty : words[0])
        {
            case "":
                break;
            case "wait":
                // Seconds as a float in invariant culture, e.g. "wait 1.5"; a bad number throws
                // FormatException, which Program reports as a bad command.
                Engine.Run(Number(arg));
                break;
            case "tap":
                Press(Vector3.zero, true);
                Press(Vector3.zero, false);
                Engine.Step();
                break;
            case "swipe":
                // Any argument other than left, right or up, including none, swipes down; the
                // release lands 100 units from the press at the origin.
                Vector3 end = arg == "left" ? new Vector3(-100, 0, 0) : arg == "right" ? new Vector3(100, 0, 0) : arg == "up" ? new Vector3(0, 100, 0) : new Vector3(0, -100, 0);
                Press(Vector3.zero, true);
                Press(end, false);
                Engine.Step();
                break;
            case "back":
                HoldBack(0.3f);
                break;
            case "longback":
                HoldBack(1);
                break;
            case "key":
                // The name must match a KeyCode member, e.g. "key Space"; an unknown name throws
                // ArgumentException. The key is down for one step and up for the next.
                KeyCode key = Enum.Parse<KeyCode>(arg);
                Input.SetKey(key, true);
                Engine.Step();
                Input.SetKey(key, false);
                Engine.Step();
                break;
            case "axis":
                Input.SetAxis("Horizontal", Number(arg));
                Engine.Step();
                break;
            case "gaze":
                Gaze(arg);
                break;
            // The guarded case has to stay above the plain look case, or a look outside a room
            // would reach a null game manager.
            case "look" when csGameManager.Instance == null:
                Console.WriteLine("look works in a room");
                break;
            case "look":
                string[] angles = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // The argument is yaw then pitch: "look 90 -10" sets (-10, 90, 0). With only one
                // number, angles[1] throws IndexOutOfRangeException.
                csGameManager.Instance.m_CenterAnchorT.localEulerAngles = new Vector3(Number(angles[1]), Number(angles[0]), 0);
                Engine.Step();
                break;
            case "gamepad":
                // Any argument other than "on" disconnects.
                OVRInput.m_GamepadConnected = arg == "on";
                Engine.Step();
                break;
            case "focus":
                Engine.SendToAll("OnApplicationFocus", arg == "on");
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                Engine.SendToAll("OnApplicationQuit");
                // The only command that ends the loop.
                return false;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A touchpad press or release, with the event system's pointer-down and click on the gazed object.
    /// </summary>
    private void Press(Vector3 position, bool down)
    {
        Input.mousePosition = position;
        Input.SetMouseButton(down);
        // A press reaches the pointer-down handlers and a release clicks the Button, so a click
        // needs both halves, as tap and swipe send them.
        if (m_Gazed != null && down)
        {
            foreach (IPointerDownHandler handler in m_Gazed.GetComponents<IPointerDownHandler>())
            {
                handler.OnPointerDown(new PointerEventData());
            }
        }
        else if (m_Gazed != null && m_Gazed.GetComponent<Button>() != null)
        {
            m_Gazed.GetComponent<Button>().onClick.Invoke();
        }
        Engine.Step();
    }

    private static void HoldBack(float seconds)
    {
        // back holds Escape for 0.3 s and longback for 1 s; after the release, two frame times run
        // with the key up.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Run(seconds);
        Input.SetKey(KeyCode.Escape, false);
        Engine.Run(2 * Engine.FrameTime);
    }

    private void Gaze(string name)
    {
        // The previous object gets its exit first, so gazing at the same name again sends exit and
        // then enter.
        if (m_Gazed != null)
        {
            foreach (IPointerExitHandler handler in m_Gazed.GetComponents<IPointerExitHandler>())
            {
                handler.OnPointerExit(new PointerEventData());
            }
        }
        // An empty name clears the gaze without a lookup.
        m_Gazed = name.Length == 0 ? null : GameObject.Find(name);
        if (m_Gazed == null && name.Length > 0)
        {
            Console.WriteLine("nothing to gaze at named " + name);
        }
        if (m_Gazed != null)
        {
            foreach (IPointerEnterHandler handler in m_Gazed.GetComponents<IPointerEnterHandler>())
            {
                handler.OnPointerEnter(new PointerEventData());
            }
        }
    }

    /// <summary>
    /// Not inside a canvas group faded out.
    /// </summary>
    private static bool Visible(Component c)
    {
        // Walks from the component up to the root; the component itself or any ancestor with a
        // CanvasGroup at alpha 0 or below hides it.
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The scene, the game state and what is visible.
    /// </summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendFormat("scene {0}, state {1}, chapter {2}, time scale {3}\n", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name,
            csGameSettings.m_CurrentGameState, csGameSettings.m_CurrentSelectChapterIndex, Time.timeScale);
        // Only Text and Image entries go through Visible; TextMesh, Slider and MeshRenderer
        // entries are listed whatever their groups.
        foreach (Text t in Object.FindObjectsOfType<Text>())
        {
            if (Visible(t))
            {
                s.AppendFormat("  {0}: \"{1}\"\n", t.name, t.text.Replace("\n", "\\n"));
            }
        }
        foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>())
        {
            s.AppendFormat("  {0}: \"{1}\" alpha {2:F2}\n", t.name, t.text, t.color.a);
        }
        foreach (Image i in Object.FindObjectsOfType<Image>())
        {
            // Images at zero fill are skipped. The suffix shows the fill when it is below 1, else
            // the alpha when that is below 1: fill 0.5 with alpha 0.5 prints only " fill 0.50".
            if (i.enabled && i.color.a > 0 && i.fillAmount > 0 && Visible(i))
            {
                s.AppendFormat("  {0}: image {1}{2}\n", i.name, i.sprite, i.fillAmount < 1 ? string.Format(" fill {0:F2}", i.fillAmount) : i.color.a < 1 ? string.Format(" alpha {0:F2}", i.color.a) : string.Empty);
            }
        }
        foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>())
        {
            if (r.enabled && r.color.a > 0)
            {
                s.AppendFormat("  {0}: sprite{1}\n", r.name, r.color.a < 1 ? string.Format(" alpha {0:F2}", r.color.a) : string.Empty);
            }
        }
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
        {
            s.AppendFormat("  {0}: slider {1}\n", slider.name, slider.value);
        }
        foreach (CanvasGroup g in Object.FindObjectsOfType<CanvasGroup>())
        {
            if (g.alpha > 0)
            {
                s.AppendFormat("  {0}: group alpha {1:F2}\n", g.name, g.alpha);
            }
        }
        foreach (MeshRenderer m in Object.FindObjectsOfType<MeshRenderer>())
        {
            // Every MeshRenderer is read through its "_MainColor" property.
            s.AppendFormat("  {0}: colour {1}\n", m.name, m.material.GetColor("_MainColor"));
        }
        return s.ToString();
    }
}
