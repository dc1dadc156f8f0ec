/*
 * Sorts each shown word into the basket named after its current child and expects a win after
 * ToAsk words. A second run always picks the other basket and expects a loss with Asked back at 0.
 */
using Xunit;

public class WordGenreSelectorTest
{
    [Fact]
    public void SortingWordsIntoTheirBasketsWinsAndWrongBasketsLose()
    {
        Host host = Play.Start("WordGenreSelector");
        var game = host.Find("WordGenreSelector").GetComponent<WordGenreSelector>();
        for (int round = 0; host.Status == null && round < 20; round++)
        {
            host.Wait(1.5f);
            host.Click(game.WordsSequence.CurrentChild.name + "Basket");
            host.Wait(3);
        }
        Assert.Equal(1, host.Status);
        Assert.Equal(game.ToAsk, game.Asked);

        host = Play.Start("WordGenreSelector");
        game = host.Find("WordGenreSelector").GetComponent<WordGenreSelector>();
        for (int round = 0; host.Status == null && round < 20; round++)
        {
            host.Wait(1.5f);
            // Any word other than "Plural" is sent to "PluralBasket".
            host.Click(game.WordsSequence.CurrentChild.name == "Plural" ? "SingularBasket" : "PluralBasket");
            host.Wait(3);
        }
        Assert.Equal(0, host.Status);
        Assert.Equal(0, game.Asked);
    }
}
