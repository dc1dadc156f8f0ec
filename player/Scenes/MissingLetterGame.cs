/*
 * Builds the missing-letter scene: the camera, the game component with lives, sounds and stars,
 * the panel and ants, a word sequence with one child per word, and a row of vowel buttons. Each
 * word loses its first vowel: its child is named with "_" in that place and carries a WordIndex
 * holding that vowel's position in "aeiou". The buttons are made in the same "aeiou" order, so
 * that index is also the index of the right button in Buttons. Only the first word child starts
 * active.
 */
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// 39 words, each with a missing vowel (child 0 covers the gap, WordIndex names the right
    /// button), the five vowel buttons, the panel and the ants.
    /// </summary>
    public static class MissingLetterGame
    {
        static readonly string[] Words =
        {
            "casa", "masa", "lupu", "pisica", "caine", "vulpe", "urs", "lac", "rau", "mare",
            "munte", "floare", "copac", "frunza", "soare", "luna", "stea", "nor", "ploaie", "vant",
            "carte", "caiet", "creion", "banca", "scoala", "mama", "tata", "frate", "sora", "bunic",
            "lapte", "paine", "miere", "mar", "para", "prun", "nuca", "ou", "peste",
        };

        const string Vowels = "aeiou";

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::MissingLetterGame>("MissingLetterGame");
            game.lifeHud = Kit.Lives();
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.whistleFX = Kit.Clip("whistle");
            game.ToAsk = 3;
            game.StarsFX = Kit.Effect("Stars");
            game.Panou = Kit.Make("Panou", null, 0, 1);
            game.Ants = Kit.Make("Ants", null, 0, -3);

            game.Words = Kit.Sequence("Words", null, 0, 1);
            for (int w = 0; w < Words.Length; w++)
            {
                string word = Words[w];
                // Each word must contain one of the vowels, or gap is -1 and Remove throws; "casa"
                // gives 1 and "urs" gives 0.
                int gap = word.IndexOfAny(Vowels.ToCharArray());
                // The name is the word with its vowel swapped for "_": "casa" becomes "c_sa" and
                // "urs" becomes "_rs".
                GameObject slot = Kit.Make(word.Remove(gap, 1).Insert(gap, "_"), game.Words.transform);
                slot.SetActive(w == 0);
                // IndexOf maps 'a'..'u' to 0..4, the same order as Buttons: "casa" stores 0 and
                // "urs" stores 4.
                slot.AddComponent<WordIndex>().index = Vowels.IndexOf(word[gap]);
                Kit.Make<SpriteRenderer>("gap", slot.transform);
            }

            game.Buttons = new GameObject[Vowels.Length];
            // Buttons sit at x = -4, -2, 0, 2, 4 along y = -4.
            for (int i = 0; i < Vowels.Length; i++)
                game.Buttons[i] = Kit.Button(Vowels[i].ToString(), null, -4 + 2 * i, -4);
        }
    }
}
