/*
 * Follows the Room1 tutorial phase by phase. Watch steps the game until a phase's end condition
 * holds, recording the sequence of tutorial texts and which HUD widgets were seen hidden along the
 * way. Texts turns text ids into localized strings so the recorded sequence can be compared with
 * the expected ids.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTest : GameTest
{
    /// <summary>
    /// A text is added only when it differs from the last entry, so the first entry of each watch
    /// is the text left over from the phase before.
    /// </summary>
    private readonly List<string> m_Texts = new List<string>();
    private readonly HashSet<string> m_Flashed = new HashSet<string>();

    /// <summary>
    /// Runs frame by frame until done, noting each tutorial text shown and each widget seen hidden.
    /// </summary>
    private void Watch(System.Func<bool> done)
    {
        m_Texts.Clear();
        m_Flashed.Clear();
        // Stops after at most 1000 steps, and the assert fails the test if done() never held.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Do("wait 0.02");
            string text = Panel.m_TutorialText.text;
            if (m_Texts.Count == 0 || m_Texts[m_Texts.Count - 1] != text)
            {
                m_Texts.Add(text);
            }
            foreach (GameObject widget in new[] { Panel.m_ScoreObj, Panel.m_ProcessObj, Panel.m_HPObj, Panel.m_HITObj })
            {
                if (!widget.activeSelf)
                {
                    m_Flashed.Add(widget.name);
                }
            }
        }
        Assert.True(done());
    }

    private static string[] Texts(params string[] ids)
    {
        return System.Array.ConvertAll(ids, id => xmLocalizationManager.Instance.GetTextNameById(id));
    }

    [Fact]
    public void Room1TeachesPointingShootingHitsAndEnergyInTurn()
    {
        // The intro shows texts 300001 to 300006 while the score and progress widgets flash, with
        // shooting and hit use off and the player held in place.
        StartRoom(1);
        Assert.False(Player.m_PlayerCanShoot || Player.m_PlayerCanUseHit);
        float z = Player.transform.position.z;
        Watch(() => Player.m_TutorialSpeedUp);
        Assert.Equal(Texts("300001", "300002", "300003", "300004", "300005", "300006"), m_Texts);
        Assert.Equal(new[] { "Score", "Process" }, m_Flashed);
        Assert.Equal(z, Player.transform.position.z);

        // In the shooting phase the first tap neither ends the prompt nor moves the player. The
        // second tap hides the prompt and sets the speed-up.
        Watch(() => Panel.m_TutorialShoot.activeSelf);
        Assert.Equal(Texts("300006", "300101", "300102"), m_Texts);
        Assert.True(Player.m_PlayerCanShoot);
        Do("wait 0.7");
        z = Player.transform.position.z;
        Do("tap", "wait 1.5");
        Assert.True(Panel.m_TutorialShoot.activeSelf);
        Assert.Equal(z, Player.transform.position.z);
        Do("tap", "wait 0.1");
        Assert.False(Panel.m_TutorialShoot.activeSelf);
        Assert.True(Player.m_TutorialSpeedUp);

        // The hit phase flashes the HIT widget, and swiping down then spends the hit on HitDoubler
        // and closes the prompt.
        Watch(() => Panel.m_TutorialUseHit.activeSelf);
        Assert.Equal(Texts("300102", "300201", "300202", "300203", "300204", "300205"), m_Texts);
        Assert.Equal(new[] { "HIT" }, m_Flashed);
        Assert.True(Player.m_PlayerCanUseHit);
        Do("wait 1.5");
        Assert.True(Panel.m_TutorialUseHit.activeSelf);
        Printed();
        Do("swipe down", "wait 0.1");
        Assert.Contains("[sound] UseHit", Printed());
        Assert.Equal(PropState.HitDoubler, Player.m_PlayerState);
        Assert.False(Panel.m_TutorialUseHit.activeSelf);
        Assert.True(Player.m_TutorialSpeedUp);

        // Past z = 145 the energy text appears with the HP widget flashing, and every tutorial
        // check zone has its collider off.
        Watch(() => Player.transform.position.z > 145);
        Assert.Equal(Texts("300205", "300301"), m_Texts);
        Assert.Equal(new[] { "HP" }, m_Flashed);
        foreach (csTutorialCheck zone in Object.FindObjectsOfType<csTutorialCheck>())
        {
            Assert.False(zone.GetComponent<BoxCollider>().enabled);
        }
    }
}
