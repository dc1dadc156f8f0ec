/*
 * Clicks word slots until the game ends. The first run prefers words that contain the current
 * group and expects Status 1 after ToAsk words; the second prefers words without it and expects
 * Status 2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WordSubStringGameTest
{
    [Fact]
    public void WordsWithTheGroupWinAndOthersLose()
    {
        foreach (bool right in new[] { true, false })
        {
            Host host = Play.Start("WordSubStringGame");
            var game = host.Find("WordSubStringGame").GetComponent<WordSubStringGame>();
            while (host.Status == null && Play.InTime)
            {
                string group = game.TypeSequence.CurrentChild.name;
                // Only slots with an enabled collider are clickable. The ordering puts preferred
                // words first and falls back to the others when none is left.
                var slot = game.Words.Where(w => w.GetComponent<BoxCollider2D>().enabled)
                    .OrderBy(w => w.CurrentChild.name.Contains(group) == right ? 0 : 1).First();
                host.Click(slot.name);
                host.Wait(2.1f);
            }
            Assert.Equal(right ? 1 : 2, host.Status);
            if (right) Assert.Equal(game.ToAsk, game.Asked);
        }
    }
}
