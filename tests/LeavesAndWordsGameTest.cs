using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class LeavesAndWordsGameTest
{
    [Fact]
    public void RightLettersWinAndWrongOnesLose()
    {
        // Seed 2 draws two words of one length, so the second word has the same leaves as the first.
        Host host = Play.Start("LeavesAndWordsGame", 2);
        var game = host.Find("LeavesAndWordsGame").GetComponent<LeavesAndWordsGame>();
        // The covered leaves and the letter each hides (n or m), as the finished word shows them.
        List<(string leaf, string letter)> Hidden() => (from Transform leaf in game.Leaves.CurrentChild.transform
            let letter = leaf.GetComponent<ObjectSequence>().CurrentChild.GetComponentInChildren<ObjectSequence>().CurrentChild.name
            where letter == "n" || letter == "m" select (leaf.name, letter)).ToList();
        host.Wait(1);
        host.Click("button " + Hidden()[0].letter);
        for (int word = 0; word < 2; word++)
        {
            host.Wait(1.5f);
            foreach (var (leaf, letter) in Hidden())
            {
                host.Click("button " + letter);
                host.Click(leaf);
            }
        }
        host.Wait(1.5f);
        Assert.Equal(1, host.Status);

        host = Play.Start("LeavesAndWordsGame");
        game = host.Find("LeavesAndWordsGame").GetComponent<LeavesAndWordsGame>();
        host.Wait(1);
        string right = Hidden()[0].letter, wrong = right == "n" ? "m" : "n";
        host.Click("button " + wrong);
        host.Click("button " + right);
        host.Wait(1.5f);
        (string hiddenLeaf, right) = Hidden()[0];
        for (int i = 0; i < 2; i++)
        {
            host.Click(hiddenLeaf);
            host.Click("button " + (right == "n" ? "m" : "n"));
        }
        Assert.Equal(0, host.Status);
    }
}
