/*
 * Holding the ball down from the start for 4 seconds must give Status 1 and lvlIndex 2; in a new
 * run, pressing it for half a second as each of cats 1 to 3 reaches x = -1 must give Status 0.
 */
using Xunit;

public class CatGameScriptTest
{
    [Fact]
    public void HoldingBeforeTheCatsComeWinsAndHoldingAsTheyPassLoses()
    {
        Host host = Play.Start("CatGameScript");
        var game = host.Find("CatGameScript").GetComponent<CatGameScript>();
        host.Down("Ball");
        host.Wait(4);
        host.Up();
        Assert.Equal(1, host.Status);
        Assert.Equal(2, game.lvlIndex);

        host = Play.Start("CatGameScript");
        for (int cat = 1; cat <= 3; cat++)
        {
            while (host.Find("Pisici " + cat).transform.position.x < -1 && Play.InTime)
                host.Wait(0.02f);
            host.Down("Ball");
            host.Wait(0.5f);
            host.Up();
        }
        Assert.Equal(0, host.Status);
    }
}
