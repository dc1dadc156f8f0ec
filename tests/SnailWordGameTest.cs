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
            foreach (string snail in new[] { "top_1", "top_2", "bottom_1", "bottom_2" })
            {
                host.Click(snail);
                host.Click("button " + host.Find(snail).GetComponent<SnailIndex>().simbol);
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
            host.Click("top_1");
        }
        Assert.Equal(0, host.Status);
    }
}
