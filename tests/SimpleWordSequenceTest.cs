/*
 * Pairs each of the three bushes with the mushroom named after its upper-case letter until the
 * game wins, then checks that ToAsk words were asked. A second run pairs the first bush with a
 * wrong mushroom three times and expects a loss.
 */
using System.Linq;
using EduUtils.Visual;
using Xunit;

public class SimpleWordSequenceTest
{
    [Fact]
    public void MatchingEveryBushWinsAndMismatchesLose()
    {
        Host host = Play.Start("SimpleWordSequence");
        var game = host.Find("SimpleWordSequence").GetComponent<SimpleWordSequence>();
        for (int round = 0; host.Status == null && round < 20; round++)
        {
            // Bush first, then mushroom, for the first; the other order for the rest.
            WordLetter[] bushes = Bushes(host);
            host.Click(bushes[0].name);
            host.Click("Mushroom " + bushes[0].Letter.ToUpper());
            foreach (WordLetter bush in bushes.Skip(1))
            {
                host.Wait(0.5f);
                host.Click("Mushroom " + bush.Letter.ToUpper());
                host.Click(bush.name);
            }
            // The bushes are read again next round, after the new word has been shown.
            host.Wait(3);
        }
        Assert.Equal(1, host.Status);
        Assert.Equal(game.ToAsk, game.Asked);

        host = Play.Start("SimpleWordSequence");
        WordLetter first = Bushes(host)[0];
        for (int i = 0; i < 3; i++)
        {
            // The wrong mushroom is "A" when the bush letter is "s", otherwise "S".
            host.Click("Mushroom " + (first.Letter == "s" ? "A" : "S"));
            host.Click(first.name);
            host.Wait(0.5f);
        }
        Assert.Equal(0, host.Status);
    }

    /// <summary>
    /// Reads the letter shown by each of the clones "Bushes(Clone)#1" to "#3" through its current
    /// child, so each call reflects the word now shown.
    /// </summary>
    static WordLetter[] Bushes(Host host) =>
        Enumerable.Range(1, 3).Select(n => host.Find("Bushes(Clone)#" + n).GetComponent<ObjectSequence>().CurrentChild.GetComponent<WordLetter>()).ToArray();
}
