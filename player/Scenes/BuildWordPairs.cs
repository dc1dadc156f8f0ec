/*
 * Builds the BuildWordPairs scene. The keyboard has one button for each distinct letter used in
 * the words, in sorted order. There are two OK buttons, an eraser and a relisten button. Each word
 * is an inactive object with its own clip and two rows of letter slots. Each slot holds an
 * inactive letter sequence whose children are named like the keyboard keys.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Words named "first-second", each with two rows of letter slots (hidden until reached), a
    /// letter button per letter used, the two OK buttons, the eraser and the relisten button.
    /// </summary>
    public static class BuildWordPairs
    {
        static readonly string[] Words = { "cal-mare", "zgarie-nori", "floare-soare", "buna-ziua" };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::BuildWordPairs>("BuildWordPairs");
            game.lifeHUD = Kit.Lives();
            game.goodFX = Kit.Clip("good");
            game.clickFX = Kit.Clip("click");
            game.badFX = Kit.Clip("bad");
            game.toAsk = 3;
            game.goodEffectPrefab = Kit.Effect("Stars");

            // The dashes are removed before Distinct, so no "-" key appears. OrderBy sorts the
            // letters by character value.
            string letters = new string(string.Concat(Words).Replace("-", "").Distinct().OrderBy(c => c).ToArray());
            string[] names = letters.Select(c => c.ToString()).ToArray();
            Transform keyboard = Kit.Make("Letters", null, -7, -4).transform;
            // Key i sits one unit right of key i - 1, starting from local (0, 0) under Letters at
            // (-7, -4).
            game.lettersToClick = names.Select((n, i) => Kit.Button(n, keyboard, i, 0)).ToArray();
            game.okButtons = new[] { Kit.Button("OK1", null, 6, 2), Kit.Button("OK2", null, 6, 0) };
            game.eraser = Kit.Button("Eraser", null, 6, -2);
            game.relistenBtn = Kit.Button("Relisten", null, -6, 3);

            game.words = new GameObject[Words.Length];
            game.wordParts = new MultiDimensionalGameObjectArray[Words.Length];
            game.sounds = new AudioClip[Words.Length];
            for (int w = 0; w < Words.Length; w++)
            {
                game.words[w] = Kit.Make(Words[w], null, -3, 2);
                game.words[w].SetActive(false);
                // Each word clip is one second long, which is 44100 samples.
                game.sounds[w] = Kit.Clip(Words[w], 1);
                game.wordParts[w] = new MultiDimensionalGameObjectArray(2);
                // Every entry has exactly one dash, so Split gives exactly the two parts the loop
                // below expects.
                string[] parts = Words[w].Split('-');
                for (int p = 0; p < 2; p++)
                {
                    // Row 0 is named "first", and row 1, named "second", sits 2 units lower.
                    GameObject row = Kit.Make(p == 0 ? "first" : "second", game.words[w].transform, 0, -2 * p);
                    game.wordParts[w][p] = row;
                    for (int i = 0; i < parts[p].Length; i++)
                    {
                        // Slots are 0.8 apart: "cal" gets slots at x 0, 0.8 and 1.6.
                        GameObject slot = Kit.Make("slot" + (i + 1), row.transform, i * 0.8f, 0);
                        slot.SetActive(false);
                        // Because the sequence is built from the same names array, child k is the
                        // letter on keyboard button k.
                        Kit.Sequence("letter", slot.transform, 0, 0, names).gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
