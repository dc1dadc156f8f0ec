/*
 * Runs BuildWordPairs twice: while Status is unset and Play.InTime holds, it takes the active
 * word's two parts split at '-', checks that Relisten echoes them as a sound line, and spells each
 * part before OK1 or OK2, expecting Status 1; then three answers of "a" give Status 0.
 */
using System.Linq;
using Xunit;

public class BuildWordPairsTest
{
    [Fact]
    public void SpelledPairsWinAndWrongWordsLose()
    {
        Host host = Play.Start("BuildWordPairs");
        var game = host.Find("BuildWordPairs").GetComponent<BuildWordPairs>();
        string heard = "";
        host.Output = line => heard += line + "\n";
        while (host.Status == null && Play.InTime)
        {
            string[] parts = game.words.First(w => w.activeSelf).name.Split('-');
            host.Wait(1.1f);
            host.Click("Relisten");
            Assert.EndsWith("sound: " + string.Join("-", parts) + "\n", heard);
            // The z is erased before spelling, so the win holds only if Eraser clears it.
            host.Click("z");
            host.Click("Eraser");
            for (int p = 0; p < 2; p++)
            {
                foreach (char c in parts[p]) host.Click(c.ToString());
                host.Click("OK" + (p + 1));
            }
        }
        Assert.Equal(1, host.Status);

        host = Play.Start("BuildWordPairs");
        for (int i = 0; i < 3; i++)
        {
            host.Click("a");
            host.Click("OK1");
        }
        Assert.Equal(0, host.Status);
    }
}
