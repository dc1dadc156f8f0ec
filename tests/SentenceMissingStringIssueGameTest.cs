/*
 * Filling both blanks of the current sentence with the syllable each BoxString holds wins. Three
 * wrong picks on the first blank lose, with the sentence index left at 0.
 */
using Xunit;

public class SentenceMissingStringIssueGameTest
{
    [Fact]
    public void RightSyllablesFillEveryBlankAndWrongPairsLose()
    {
        Host host = Play.Start("SentenceMissingStringIssueGame");
        var game = host.Find("SentenceMissingStringIssueGame").GetComponent<SentenceMissingStringIssueGame>();
        var boxes = game.TextSequence.CurrentChild.GetComponent<SentenceBoxes>();
        // Button first for one blank, blank first for the other: either order is compared.
        host.Click("Button " + boxes.MissingStrings[0].GetComponent<BoxString>().str);
        host.Click(boxes.MissingStrings[0].name);
        // The second blank is only clicked after a one-second wait.
        host.Wait(1);
        host.Click(boxes.MissingStrings[1].name);
        host.Click("Button " + boxes.MissingStrings[1].GetComponent<BoxString>().str);
        host.Wait(4);
        Assert.Equal(1, host.Status);

        host = Play.Start("SentenceMissingStringIssueGame");
        game = host.Find("SentenceMissingStringIssueGame").GetComponent<SentenceMissingStringIssueGame>();
        boxes = game.TextSequence.CurrentChild.GetComponent<SentenceBoxes>();
        string right = boxes.MissingStrings[0].GetComponent<BoxString>().str;
        for (int i = 0; i < 3; i++)
        {
            host.Click(boxes.MissingStrings[0].name);
            // Picks whichever of "gi" and "ce" is not the right syllable.
            host.Click("Button " + (right == "gi" ? "ce" : "gi"));
            host.Wait(1);
        }
        Assert.Equal(0, host.Status);
        Assert.Equal(0, game.CurrentIndex);
    }
}
