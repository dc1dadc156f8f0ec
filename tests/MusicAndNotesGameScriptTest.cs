/*
 * Clicks notes that no other note overlaps: kind 1 until the counter reaches 31, then kind 2. It
 * expects a win with 31 shown as the digits 3 and 1 and all three lives kept. A second run clicks
 * only kind 0 notes and expects a loss.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MusicAndNotesGameScriptTest
{
    [Fact]
    public void ThirtyOneGoodNotesWinAndThreeBadOnesLose()
    {
        Host host = Play.Start("MusicAndNotesGameScript");
        var game = host.Find("MusicAndNotes").GetComponent<MusicAndNotesGameScript>();
        // Clicks a note of that kind (1 scores, 0 costs a life) that no other note overlaps, if one is shown.
        void ClickClear(uint kind)
        {
            var notes = Engine.Roots.Where(go => go.name == "Note(Clone)").ToList();
            // Any note within 1.5 units of another is skipped, so the click cannot land on a
            // neighbour; if no note qualifies, the helper only waits.
            int i = notes.FindIndex(n => n.GetComponent<ObjectSequence>().CurrentChildIndex == kind &&
                notes.All(o => o == n || Vector3.Distance(o.transform.position, n.transform.position) > 1.5f));
            // The note is addressed by a 1-based "#n" suffix, so the note at index i in the roots
            // is "#" followed by i + 1.
            if (i >= 0) host.Click("Note(Clone)#" + (i + 1));
            host.Wait(0.2f);
        }
        while (host.Status == null && Play.InTime)
            ClickClear(game.Number < 31 ? 1u : 2u);
        Assert.Equal(1, host.Status);
        Assert.Equal(31, game.Number);
        Assert.Equal(new uint[] { 3, 1 }, game.Numbers.Select(n => n.CurrentChildIndex));
        Assert.Equal(3, game.lifeHUD.transform.Cast<Transform>().Count(life => life.gameObject.activeSelf));

        host = Play.Start("MusicAndNotesGameScript");
        while (host.Status == null && Play.InTime)
            ClickClear(0);
        Assert.Equal(0, host.Status);
    }
}
