/*
 * Plays the hedgehog level manager through the Host twice. The first run clicks under the apple
 * whose syllable matches the shown word, level after level, and expects Status 1 with all three
 * lives still shown. The second run clicks under a mismatching apple three times, pressing replay
 * after each lost life, and expects Status 2 with the level index back at 0. Column reads the
 * current level's clone on each call, so it is only called after a short wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HedgehogFindSylabesLevelManagerTest
{
    [Fact]
    public void ArrowsToTheRightApplesWinAndWrongApplesLose()
    {
        Host host = Play.Start("HedgehogFindSylabesLevelManager");
        var game = host.Find("Hedgehog").GetComponent<HedgehogFindSylabesLevelManager>();
        // The column of the first apple, A to D, whose syllable is (or is not) the shown one.
        char Column(bool right)
        {
            var level = host.Find("Level" + (game.currentLevelIndex + 1) + "(Clone)").GetComponent<HedgehogFindSylabes>();
            return level.cells.First(c => c.appleSequence != null && (c.appleSequence.CurrentChild.name == level.word.CurrentChild.name) == right).name[0];
        }
        int Lives() => host.Find("Lives").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

        for (int l = 0; host.Status == null; l++)
        {
            host.Wait(0.1f);
            // The cell name's first character is the column letter, so a matching apple in column
            // B gives "B1", the cell in row 1 of that column.
            string below = Column(true) + "1";
            host.Click(below);
            host.Click(below);
            // Waits until the level index moves past l or the game ends; Play.InTime stops a
            // stalled level from hanging the loop.
            while (host.Status == null && game.currentLevelIndex == l && Play.InTime)
                host.Wait(0.1f);
        }
        Assert.Equal(1, host.Status);
        Assert.Equal(3, Lives());

        host = Play.Start("HedgehogFindSylabesLevelManager");
        game = host.Find("Hedgehog").GetComponent<HedgehogFindSylabesLevelManager>();
        for (int lives = 3; lives > 0; lives--)
        {
            host.Wait(0.1f);
            string below = Column(false) + "1";
            host.Click(below);
            host.Click(below);
            // Waits until one more life indicator goes inactive before replaying the level.
            while (Lives() == lives && Play.InTime)
                host.Wait(0.1f);
            host.Click("replay");
        }
        Assert.Equal(2, host.Status);
        Assert.Equal(0, game.currentLevelIndex);
    }
}
