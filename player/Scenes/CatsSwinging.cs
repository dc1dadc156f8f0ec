/*
 * Builds the CatsSwinging scene. Each group in Groups gets a set of clips. A column holds three
 * clickable word bricks and a stone. There are two swings, and each has a seat, a cat sequence and
 * a score sequence. There are also push and relisten buttons. Under each word brick are three
 * sprite parts and a Word object, and that object holds one sequence for each group, with only the
 * first group shown. Only the player's seat can collide.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Three word bricks at y -3, -1 and 1 and a stone at 3 in a column at x 1.5; the player's swing
    /// at x -3 and the rival's at x 5 go up and down between -3 and 3. Each word brick shows one of
    /// five letter groups or two word groups; the clip to listen to has the name of its letter or word.
    /// </summary>
    public static class CatsSwinging
    {
        static readonly string[][] Groups =
        {
            new[] { "a", "e", "i" }, new[] { "o", "u", "m" }, new[] { "b", "p", "d" }, new[] { "c", "g", "h" },
            new[] { "s", "t", "z" }, new[] { "mama", "tata", "casa" }, new[] { "lup", "urs", "vulpe" },
        };

        /// <summary>
        /// The bricks array has one slot more than this for the stone.
        /// </summary>
        const int WordBricks = 3;

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::CatsSwinging>("CatsSwinging");
            game.clickFX = Kit.Clip("click");
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            game.goodEffectPrefab = Kit.Effect("Stars");
            game.poofEffectPrefab = Kit.Effect("Poof", 0.5f);
            game.scoreToWin = 3;
            game.changeFromLettersToWordsAtScore = 2;
            game.upSwingY = 3;
            game.downSwingY = -3;
            game.objectForClicking = Kit.Button("Push", null, -6, -4);
            game.relistenButton = Kit.Button("Relisten", null, 6, -4);

            game.sounds = new MultiDimensionalSoundArray[Groups.Length];
            for (int g = 0; g < Groups.Length; g++)
            {
                // Clip j of group g is named Groups[g][j], the same name as child j of that
                // group's sequence on each brick.
                game.sounds[g] = new MultiDimensionalSoundArray(Groups[g].Length);
                for (int j = 0; j < Groups[g].Length; j++)
                    game.sounds[g][j] = Kit.Clip(Groups[g][j]);
            }

            game.bricksParent = Kit.Make("Bricks").transform;
            game.bricks = new GameObject[WordBricks + 1];
            game.words = new ObjectSequence[WordBricks];
            game.lettersAndWords = new MultiDimensionalSpriteArray[WordBricks];
            for (int i = 0; i <= WordBricks; i++)
            {
                // y = 2i - 3 gives -3, -1 and 1 for the word bricks, and 3 for the stone at i = 3.
                GameObject brick = game.bricks[i] = Kit.Button(i < WordBricks ? "Brick " + (i + 1) : "Stone", game.bricksParent, 1.5f, 2 * i - 3);
                brick.tag = i < WordBricks ? "goodBrick" : "badBrick";
                // The stone stops here, after its tag, so it gets no parts and no Word.
                if (i == WordBricks) break;
                for (int part = 0; part < 3; part++)
                    Kit.Make<SpriteRenderer>("Part " + (part + 1), brick.transform);
                game.words[i] = Kit.Make<ObjectSequence>("Word", brick.transform);
                game.lettersAndWords[i] = new MultiDimensionalSpriteArray(Groups.Length);
                for (int g = 0; g < Groups.Length; g++)
                {
                    // Groups 0 to 4 hold single letters and groups 5 and 6 hold words, and the
                    // object names follow the same split.
                    game.lettersAndWords[i][g] = Kit.Sequence(g < 5 ? "letters" : "words", game.words[i].transform, 0, 0, Groups[g]);
                    // Only the first letter group is active, so each brick starts out showing "a",
                    // "e" or "i".
                    game.lettersAndWords[i][g].gameObject.SetActive(g == 0);
                }
            }

            string[] sides = { "Player", "Rival" };
            game.swings = new GameObject[2];
            game.seats = new GameObject[2];
            game.catSequences = new ObjectSequence[2];
            game.scoreNumbers = new ObjectSequence[2];
            for (int s = 0; s < 2; s++)
            {
                // Both swings start at y 3, the value given for upSwingY.
                game.swings[s] = Kit.Make(sides[s] + "Swing", null, s == 0 ? -3 : 5, 3);
                game.seats[s] = Kit.Make(sides[s] + "Seat", game.swings[s].transform);
                // The cat sequence starts with its idle child shown.
                game.catSequences[s] = Kit.Sequence(sides[s] + "Cat", game.swings[s].transform, 0, 0.8f, "idle", "happy", "sad");
                // The children run from "0" to "3", which covers every score up to scoreToWin.
                game.scoreNumbers[s] = Kit.Sequence(sides[s] + "Score", null, s == 0 ? -6 : 6, 4, "0", "1", "2", "3");
            }
            // Only the player's seat gets a collider and a zero-gravity body, so only that seat
            // can touch things through physics.
            game.seats[0].AddComponent<BoxCollider2D>();
            game.seats[0].AddComponent<Rigidbody2D>().gravityScale = 0;
        }
    }
}
