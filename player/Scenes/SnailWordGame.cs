/*
 * Builds the snail-word game. First it makes five vowel buttons, each with a SnailIndex naming its
 * vowel, and a letter prefab whose children follow the same order. Then it makes two rows, each an
 * ObjectSequence with a SentenceIndex, with one child per word. A word child holds one snail per
 * letter, spaced evenly around its centre. Vowel snails get a SnailIndex, a collider and a running
 * name, and they are counted into MaxHiddenLettersIndex. The word child is then renamed with its
 * vowels shown as "_".
 */
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Two rows of 13 words (the game draws 0..12), one letter a snail; the vowels of each word,
    /// two or three, are empty snails (SnailIndex names their vowel, the word shows "_" for them,
    /// maxIndex counts them), the five vowel buttons and the letter prefab in button order.
    /// </summary>
    public static class SnailWordGame
    {
        static readonly string[][] Words =
        {
            new[] { "casa", "masa", "lupul", "pisica", "caine", "vulpe", "floare", "copac", "frunza", "soare", "luna", "carte", "caiet" },
            new[] { "creion", "banca", "scoala", "mama", "tata", "frate", "sora", "bunica", "lapte", "paine", "miere", "para", "nuca" },
        };

        const string Vowels = "aeiou";

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::SnailWordGame>("SnailWordGame");
            game.lifeHud = Kit.Lives();
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.ClickFX = Kit.Clip("click");
            game.StarsFX = Kit.Effect("Stars");
            game.ToAsk = 3;

            game.Buttons = new GameObject[Vowels.Length];
            // The same letters array names the prefab's children, so child i of SimbolPrefab is
            // the vowel of Buttons[i].
            string[] letters = new string[Vowels.Length];
            for (int i = 0; i < Vowels.Length; i++)
            {
                letters[i] = Vowels[i].ToString();
                game.Buttons[i] = Kit.Button("button " + letters[i], null, -4 + 2 * i, -4);
                game.Buttons[i].AddComponent<SnailIndex>().simbol = letters[i];
            }
            game.SimbolPrefab = Kit.Sequence("Letter", null, 0, 0, letters);
            Engine.Prefab(game.SimbolPrefab.gameObject);

            string[] rows = { "top", "bottom" };
            game.Sentences = new ObjectSequence[rows.Length];
            for (int r = 0; r < rows.Length; r++)
            {
                ObjectSequence row = game.Sentences[r] = Kit.Make<ObjectSequence>(rows[r], null, 21, 1.5f - 3 * r);
                // The index records whether a row is the top (0) or the bottom (1) one.
                row.gameObject.AddComponent<SentenceIndex>().index = r;
                foreach (string word in Words[r])
                {
                    char[] shown = word.ToCharArray();
                    GameObject sentence = Kit.Make("", row.transform);
                    // childCount is 1 only right after the first word is added, so only the first
                    // word of each row starts active.
                    sentence.SetActive(row.transform.childCount == 1);
                    int hidden = 0;
                    for (int j = 0; j < word.Length; j++)
                    {
                        bool empty = Vowels.IndexOf(word[j]) >= 0;
                        // Vowel snails are named after the row plus a count starting at 1, and
                        // other letters after the letter itself. For "casa" in the top row this
                        // gives "c", "top_1", "s", "top_2". The x values are 1.2 × (j − 1.5),
                        // which is -1.8, -0.6, 0.6, 1.8.
                        GameObject snail = Kit.Make(empty ? rows[r] + "_" + ++hidden : word[j].ToString(), sentence.transform, 1.2f * (j - (word.Length - 1) / 2f));
                        Kit.Sequence("shell", snail.transform, 0, 0, "green", "brown");
                        // Consonant snails stay plain, with no SnailIndex or collider, so they
                        // cannot be clicked.
                        if (!empty) continue;
                        shown[j] = '_';
                        snail.AddComponent<SnailIndex>().simbol = word[j].ToString();
                        snail.AddComponent<BoxCollider2D>();
                    }
                    // hidden counts the vowels: "casa" gives 2 and "creion" gives 3.
                    sentence.AddComponent<MaxHiddenLettersIndex>().maxIndex = hidden;
                    // The name is set after the loop, once every vowel has been replaced: "casa"
                    // becomes "c_s_".
                    sentence.name = new string(shown);
                }
            }
        }
    }
}
