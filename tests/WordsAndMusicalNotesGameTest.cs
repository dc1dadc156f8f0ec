/*
 * Plays two rounds of the words-and-notes game, pairing each word or gap with a note button in
 * either order. Round two handles a word with a collider as one pair and any other word as two
 * gaps, named path/1/gap and path/2/gap. A second run offsets every button by one and expects a
 * loss.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class WordsAndMusicalNotesGameTest
{
    [Fact]
    public void RightNotesWinBothRoundsAndWrongOnesLose()
    {
        Host host = Play.Start("WordsAndMusicalNotesGame");
        var game = host.Find("WordsAndMusicalNotesGame").GetComponent<WordsAndMusicalNotesGame>();
        // Pairs a word (or a gap of one) with its note button, word first or button first.
        void Pair(string path, Transform gap, bool wordFirst, int offset = 0)
        {
            // Adds the offset to the gap's child index modulo 7 to pick the button; index 6 with
            // offset 1 gives button 0.
            string button = game.Buttons[((int)gap.GetComponent<ObjectSequence>().CurrentChildIndex + offset) % 7].name;
            host.Click(wordFirst ? path : button);
            host.Click(wordFirst ? button : path);
        }

        foreach (ObjectSequence word in game.Words)
            Pair(word.name + "/" + word.CurrentChild.name, word.CurrentChild.transform.GetChild(1), true);
        host.Wait(1.5f);
        foreach (ObjectSequence word in game.Words)
        {
            string path = word.name + "/" + word.CurrentChild.name;
            Transform child = word.CurrentChild.transform;
            // A word with a BoxCollider2D needs one pair; one without needs two, one for each gap.
            for (int j = 0; j < (child.GetComponent<BoxCollider2D>() ? 1 : 2); j++)
            {
                if (child.GetComponent<BoxCollider2D>()) Pair(path, child.GetChild(1), false);
                else Pair(path + "/" + (j + 1) + "/gap", child.GetChild(j).GetChild(1), j == 0);
                host.Wait(1.1f);
            }
        }
        Assert.Equal(1, host.Status);

        host = Play.Start("WordsAndMusicalNotesGame");
        game = host.Find("WordsAndMusicalNotesGame").GetComponent<WordsAndMusicalNotesGame>();
        foreach (ObjectSequence word in game.Words)
            Pair(word.name + "/" + word.CurrentChild.name, word.CurrentChild.transform.GetChild(1), true, 1);
        Assert.Equal(0, host.Status);
    }
}
