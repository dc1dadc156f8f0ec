/*
 * Each round fills every snail of the two sentence rows with the letter its SnailIndex holds, and
 * the test expects a win after ToAsk rounds. A second run gives "top_1" the wrong one of "a" and
 * "e" three times and expects a loss.
 */
using System.Linq;
using Xunit;

public class SnailWordGameTest
{
    [Fact]
    public void FillingEverySnailWinsAndThreeWrongLettersLose()
    {
        Host host = Play.Start("SnailWordGame");
        var game = host.Find("SnailWordGame").GetComponent<SnailWordGame>();
        for (int round = 0; round < game.ToAsk; round++)
        {
            host.Wait(3);
            // maxIndex is the number of hidden snails in a row; they are named after the row, from
            // "_1" to "_maxIndex".
            int[] empty = game.Sentences.Select(row => row.CurrentChild.GetComponent<MaxHiddenLettersIndex>().maxIndex).ToArray();
            // The rows' snails in turn, the longer row first: a row stays in view until its own
            // snails are all filled.
            for (int k = 1; k <= empty.Max(); k++)
            {
                // With empty {2, 3}, k 1 and 2 visit row 1 then row 0, and k 3 only row 1; on a
                // tie, row 0 goes first because the ordering is stable.
                foreach (int r in new[] { 0, 1 }.OrderByDescending(r => empty[r]))
                {
                    if (k > empty[r]) continue;
                    string snail = game.Sentences[r].name + "_" + k;
                    host.Wait(0.6f);
                    // The row must sit at x 0, in view, before its snail is clicked.
                    Assert.Equal(0, game.Sentences[r].transform.position.x);
                    host.Click(snail);
                    host.Click("button " + host.Find(snail).GetComponent<SnailIndex>().simbol);
                }
            }
        }
        host.Wait(3);
        Assert.Equal(1, host.Status);
        Assert.Equal(game.ToAsk, game.Asked);

        host = Play.Start("SnailWordGame");
        host.Wait(2);
        string wrong = host.Find("top_1").GetComponent<SnailIndex>().simbol == "a" ? "e" : "a";
        for (int i = 0; i < 3; i++)
        {
            host.Click("button " + wrong);
            // Here the button comes before the snail.
            host.Click("top_1");
        }
        Assert.Equal(0, host.Status);
    }
}
