/*
 * Builds the sentence game: the camera, the game component with lives, sounds and stars, a
 * sequence of sentence children, and one answer button per syllable. Each sentence child gets a
 * SentenceBoxes whose MissingStrings are clickable blanks, each tagged with a BoxString holding
 * its answer syllable. The answer buttons are sequences placed inside frames, in the order ce, ci,
 * ge, gi. Only the first sentence starts active.
 */
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Five sentences, each with two blanks named by their word with the syllable missing
    /// (BoxString holds the answer), and four answer buttons under frames that scale.
    /// </summary>
    public static class SentenceMissingStringIssueGame
    {
        /// <summary>
        /// Each row alternates a blank's name with its answer, so entry 2b names blank b and entry
        /// 2b+1 is the syllable it needs.
        /// </summary>
        static readonly string[][] Sentences =
        {
            new[] { "_rc", "ce", "_anta", "ge" },
            new[] { "_nema", "ci", "_rafa", "gi" },
            new[] { "_as", "ce", "_m", "ge" },
            new[] { "_fra", "ci", "_neri", "gi" },
            new[] { "_ata", "ce", "_ntar", "gi" },
        };

        static readonly string[] Answers = { "ce", "ci", "ge", "gi" };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::SentenceMissingStringIssueGame>("SentenceMissingStringIssueGame");
            game.lifeHud = Kit.Lives();
            game.ClickFX = Kit.Clip("click");
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.StarsFX = Kit.Effect("Stars");

            game.TextSequence = Kit.Sequence("Sentences", null, 0, 2);
            for (int s = 0; s < Sentences.Length; s++)
            {
                GameObject sentence = Kit.Make("Sentence " + (s + 1), game.TextSequence.transform);
                sentence.SetActive(s == 0);
                var boxes = sentence.AddComponent<SentenceBoxes>();
                // A row of four entries gives two blanks.
                boxes.MissingStrings = new GameObject[Sentences[s].Length / 2];
                for (int b = 0; b < boxes.MissingStrings.Length; b++)
                {
                    // With b = 0 and 1, the two blanks sit at x = -3 and x = 3 inside their
                    // sentence.
                    boxes.MissingStrings[b] = Kit.Button(Sentences[s][2 * b], sentence.transform, -3 + 6 * b, 0);
                    boxes.MissingStrings[b].AddComponent<BoxString>().str = Sentences[s][2 * b + 1];
                }
            }

            game.BtnSequence = new EduUtils.Visual.ObjectSequence[Answers.Length];
            for (int i = 0; i < Answers.Length; i++)
            {
                // Frames sit at x = -4.5, -1.5, 1.5, 4.5. Each button sequence is placed at 0, 0
                // inside its frame, so moving or scaling the frame carries the button with it.
                GameObject frame = Kit.Make("Frame " + Answers[i], null, -4.5f + 3 * i, -3);
                game.BtnSequence[i] = Kit.Sequence("Button " + Answers[i], frame.transform, 0, 0, Answers[i]);
                // The collider goes on the sequence object itself, which is what BtnSequence
                // holds.
                game.BtnSequence[i].gameObject.AddComponent<BoxCollider2D>();
            }
        }
    }
}
