/*
 * Plays ChessWordsGame to Status 1 by clicking each step's matching right-hand word or piece, then
 * restarts and clicks the three non-matching words for the first step, expecting Status 0.
 */
using System;
using Xunit;

public class ChessWordsGameTest
{
    [Fact]
    public void PartnerWordsWinAndThreeWrongOnesLose()
    {
        Host host = Play.Start("ChessWordsGame");
        var game = host.Find("ChessWordsGame").GetComponent<ChessWordsGame>();
        // Partner gives the slot whose shown child index is one above the left word's at that
        // step; a left index of 4 matches the right word showing 5, and slots are named from 1,
        // hence the +1.
        int Partner(int step) => Array.FindIndex(game.RightWordsSequence, w => w.CurrentChildIndex == game.LeftWordsSequence[step].CurrentChildIndex + 1);
        for (int round = 0; round < game.ToAsk; round++)
        {
            host.Wait(3);
            if (round == 1)
            {
                // A wrong piece, matched in the first round, opens again after the next match.
                host.Click("right piece " + (Partner(1) + 1));
                host.Wait(1.6f);
            }
            for (int step = 0; step < 4; step++)
            {
                host.Click((step % 2 == 0 ? "right word " : "right piece ") + (Partner(step) + 1));
                host.Wait(3.5f);
            }
        }
        Assert.Equal(1, host.Status);

        host = Play.Start("ChessWordsGame");
        game = host.Find("ChessWordsGame").GetComponent<ChessWordsGame>();
        host.Wait(3);
        int right = Partner(0);
        for (int slot = 0; slot < 4; slot++)
        {
            if (slot == right) continue;
            host.Click("right word " + (slot + 1));
            host.Wait(1.6f);
        }
        Assert.Equal(0, host.Status);
    }
}
