/*
 * Answering each word with the button at its WordIndex wins within 20 rounds and asks exactly
 * ToAsk words; three clicks on other buttons lose.
 */
using Xunit;

public class MissingLetterGameTest
{
    [Fact]
    public void RightLettersWinAndThreeWrongOnesLose()
    {
        Host host = Play.Start("MissingLetterGame");
        var game = host.Find("MissingLetterGame").GetComponent<MissingLetterGame>();
        for (int round = 0; host.Status == null && round < 20; round++)
        {
            int right = game.Words.CurrentChild.GetComponent<WordIndex>().index;
            host.Click(game.Buttons[right].name);
            host.Wait(6);
        }
        Assert.Equal(1, host.Status);
        Assert.Equal(game.ToAsk, game.Asked);

        host = Play.Start("MissingLetterGame");
        game = host.Find("MissingLetterGame").GetComponent<MissingLetterGame>();
        int answer = game.Words.CurrentChild.GetComponent<WordIndex>().index;
        for (int i = 0; i < 3; i++)
        {
            // The buttons (answer + 1 + i) % Length, e.g. 3, 0, 1 for answer 2 of 4, stay off the
            // answer only when there are four or more buttons.
            host.Click(game.Buttons[(answer + 1 + i) % game.Buttons.Length].name);
            host.Wait(1);
        }
        Assert.Equal(0, host.Status);
    }
}
