/*
 * Runs the owl counter on seed 2 twice. One run clicks only the balloon whose number matches the
 * word's leading digit and expects a win. The other clicks both wrong balloons before the right
 * one and expects a loss.
 */
using Xunit;

public class OwlSylabelCounterTest
{
    [Fact]
    public void RightBalloonsWinAndWrongOnesLose()
    {
        foreach (bool right in new[] { true, false })
        {
            Host host = Play.Start("OwlSylabelCounter", 2);
            var game = host.Find("OwlSylabelCounter").GetComponent<OwlSylabelCounter>();
            int last = 0;
            while (host.Status == null && Play.InTime)
            {
                host.Wait(1);
                // The word's name starts with its syllable count as a digit, so a name starting
                // "3" gives count 3.
                int count = game.words.CurrentChild.name[0] - '0';
                Assert.NotEqual(last, count); // no count is asked twice in a row
                last = count;
                // This loop only runs in the wrong-answer pass.
                for (int b = 1; b <= 3 && !right; b++)
                {
                    if (b != count) host.Click("Balloon" + b);
                }
                host.Click("Balloon" + count);
                host.Wait(2);
            }
            Assert.Equal(right ? 1 : 0, host.Status);
        }
    }
}
