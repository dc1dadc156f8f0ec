/*
 * Builds the word-bush game: the camera, the game component with lives, sounds and stars, a bush
 * sequence, three positions and a row of mushrooms. Each word becomes a bush child named after it.
 * The child carries a WordLetter with the word's lowercase first letter, a sprite, a polygon
 * collider and a "letter" sequence showing that letter in upper case. Only the first bush starts
 * active. The whole bush sequence becomes a prefab after all words are added, and the mushrooms
 * show the four starting letters.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The bush prefab holds 29 words (WordLetter, a clickable bush with the word's first letter as
    /// a letter sequence), three spawn positions, and four mushrooms showing the letters A, M, P, S.
    /// </summary>
    public static class SimpleWordSequence
    {
        /// <summary>
        /// The words are grouped by first letter: 7 with a, 8 with m, 7 with p and 7 with s, 29 in
        /// all. Each group matches one mushroom letter.
        /// </summary>
        static readonly string[] Words =
        {
            "albina", "arici", "avion", "ac", "ardei", "alune", "arbore",
            "mar", "masa", "mama", "minge", "morcov", "munte", "melc", "moara",
            "pisica", "para", "peste", "pat", "palarie", "pasare", "porc",
            "soare", "sac", "scaun", "sarpe", "sora", "stea", "struguri",
        };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::SimpleWordSequence>("SimpleWordSequence");
            game.lifeHud = Kit.Lives();
            game.ClickFX = Kit.Clip("click");
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.StarFX = Kit.Effect("Stars");
            game.ToAsk = 2;

            game.LetterBushes = Kit.Sequence("Bushes", null, 0, 0);
            for (int w = 0; w < Words.Length; w++)
            {
                GameObject bush = Kit.Make(Words[w], game.LetterBushes.transform);
                bush.SetActive(w == 0);
                // "albina" stores "a". The letter sequence below shows the same letter upper-cased
                // as "A".
                bush.AddComponent<WordLetter>().Letter = Words[w].Substring(0, 1);
                bush.AddComponent<SpriteRenderer>();
                bush.AddComponent<PolygonCollider2D>();
                Kit.Sequence("letter", bush.transform, 0, 0, Words[w].Substring(0, 1).ToUpper());
            }
            // The prefab is made only after the loop, so it holds every word.
            Engine.Prefab(game.LetterBushes.gameObject);

            game.Positions = new Transform[3];
            for (int i = 0; i < 3; i++)
                game.Positions[i] = Kit.Make("Position " + (i + 1), null, -4 + 4 * i, 1).transform;

            string letters = "AMPS";
            game.MushRooms = new ObjectSequence[letters.Length];
            for (int i = 0; i < letters.Length; i++)
            {
                // The mushrooms sit at x = -4.5, -1.5, 1.5, 4.5 in the order A, M, P, S, the same
                // order as the word groups.
                game.MushRooms[i] = Kit.Sequence("Mushroom " + letters[i], null, -4.5f + 3 * i, -3, letters[i].ToString());
                game.MushRooms[i].gameObject.AddComponent<BoxCollider2D>();
            }
        }
    }
}
