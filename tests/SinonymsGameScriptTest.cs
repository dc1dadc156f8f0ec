/*
 * Products pair when their word indexes differ but share index / 2, so words 4 and 5 pair while 4
 * and 6 do not. Each round of six products must hold exactly two such pairs, and clicking them for
 * ToAsk rounds wins. A second run pairs product 1 with a product from another group three times,
 * swapping which is clicked first, and expects a loss.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using Xunit;

public class SinonymsGameScriptTest
{
    [Fact]
    public void SynonymPairsWinAndThreeWrongPairsLose()
    {
        // On seed 30 the second round starts on the product that ended the first.
        Host host = Play.Start("SinonymsGameScript", 30);
        var game = host.Find("SinonymsGameScript").GetComponent<SinonymsGameScript>();
        // The word index is the child index of the first ObjectSequence under the product.
        uint Word(int i) => game.Products[i].GetComponentInChildren<ObjectSequence>().CurrentChildIndex;
        for (int round = 0; round < game.ToAsk; round++)
        {
            host.Wait(1.5f);
            var pairs = new List<(int, int)>();
            for (int a = 0; a < 6; a++)
                for (int b = a + 1; b < 6; b++)
                    if (Word(a) != Word(b) && Word(a) / 2 == Word(b) / 2) pairs.Add((a, b));
            Assert.Equal(2, pairs.Count);
            foreach (var (a, b) in pairs)
            {
                host.Click("product " + (a + 1));
                host.Click("product " + (b + 1));
                // Waits after each matched pair before the next click.
                host.Wait(3.5f);
            }
        }
        host.Wait(1.5f);
        Assert.Equal(1, host.Status);

        host = Play.Start("SinonymsGameScript");
        game = host.Find("SinonymsGameScript").GetComponent<SinonymsGameScript>();
        int other = 1;
        while (Word(other) / 2 == Word(0) / 2) other++;
        for (int i = 0; i < 3; i++)
        {
            // Nothing stays picked after a wrong pair, so its second product can start the next.
            host.Click("product " + (i % 2 == 0 ? 1 : other + 1));
            host.Click("product " + (i % 2 == 0 ? other + 1 : 1));
        }
        Assert.Equal(0, host.Status);
    }
}
