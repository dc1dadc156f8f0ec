/*
 * Builds the hedgehog game, whose components share one lives display, its clips, a replay button,
 * a stars effect and an arrow prefab. Each row of Apples makes one level. A level holds a hedgehog
 * at (-5, -2), a 4 by 2 grid of clickable cells linked to their neighbours, apples in the upper
 * row and a word object. The word object has one sequence for each syllable, and every word in it
 * carries a cover. Each level is deactivated and then registered as a prefab.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Two grid levels (inactive prefabs): a path row A1-D1 where the hedgehog walks right, a row of
    /// apples A2-D2 above it, each naming one of the four syllables, and the word: one syllable
    /// shown in a word that has it, under a cover the right apple flies into.
    /// </summary>
    public static class HedgehogFindSylabesLevelManager
    {
        static readonly string[] Syllables = { "ca", "ma", "pi", "ro" };

        static readonly string[][] Words =
        {
            new[] { "casa", "vaca" }, new[] { "mama", "rama" }, new[] { "pisica", "api" }, new[] { "roata", "soare" },
        };

        // The syllable each level's apple shows, in columns A to D.
        static readonly int[][] Apples = { new[] { 0, 1, 2, 3 }, new[] { 2, 3, 1, 0 } };

        const int Columns = 4;

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::HedgehogFindSylabesLevelManager>("Hedgehog");
            game.lifeHUD = Kit.Lives();
            game.goodFX = Kit.Clip("good");
            game.clickFX = Kit.Clip("click");
            game.badFX = Kit.Clip("bad");
            game.replayButton = Kit.Button("replay", null, 7.5f, 4.2f);
            var stars = Kit.Effect("Stars");
            GameObject arrow = Engine.Prefab(Kit.Make("arrow"));
            arrow.AddComponent<SpriteRenderer>();

            // There is one level for each row of Apples, which makes two levels.
            game.levels = new HedgehogFindSylabes[Apples.Length];
            for (int l = 0; l < Apples.Length; l++)
            {
                var level = game.levels[l] = Kit.Make<HedgehogFindSylabes>("Level" + (l + 1));
                level.goodEffectPrefab = stars;
                level.arrowPrefab = arrow;
                level.hedgehogTransform = Kit.Make("hedgehog", level.transform, -5, -2).transform;

                level.cells = new HedgehogCellController[2 * Columns];
                for (int i = 0; i < level.cells.Length; i++)
                {
                    // For example, i = 5 gives column 1 and row 1, so the cell is named "B2" and
                    // sits at (-1, 0).
                    int column = i % Columns, row = i / Columns;
                    // Adding a char to a string concatenates them, so column 0 and row 0 give
                    // "A1".
                    GameObject cell = Kit.Button("ABCD"[column] + (row + 1).ToString(), level.transform, -3 + 2 * column, -2 + 2 * row);
                    level.cells[i] = cell.AddComponent<HedgehogCellController>();
                    // Row 0 is the path the hedgehog walks, so it gets no apple.
                    if (row == 0) continue;
                    level.cells[i].appleSequence = Kit.Sequence("apple", cell.transform, 0, 0, Syllables);
                    // In the second level, column A shows Syllables[2], which is "pi".
                    level.cells[i].appleSequence.setCurrentChildIndex(Apples[l][column]);
                }
                for (int i = 0; i < level.cells.Length; i++)
                {
                    HedgehogCellController cell = level.cells[i];
                    // Links stay within the row: A1 has no left cell and D1 has no right cell.
                    if (i % Columns > 0) cell.leftCell = level.cells[i - 1];
                    if (i % Columns < Columns - 1) cell.rightCell = level.cells[i + 1];
                    // Path cells point up to the apple above them, and apple cells point down to
                    // the path cell below.
                    if (i < Columns) cell.upCell = level.cells[i + Columns];
                    else cell.downCell = level.cells[i - Columns];
                }

                level.word = Kit.Make<ObjectSequence>("word", level.transform, 0, 3);
                for (int s = 0; s < Syllables.Length; s++)
                {
                    // The words for syllable s become that sequence's children, and only the "ca"
                    // sequence starts active.
                    ObjectSequence syllable = Kit.Sequence(Syllables[s], level.word.transform, 0, 0, Words[s]);
                    syllable.gameObject.SetActive(s == 0);
                    foreach (GameObject variant in syllable.children)
                        Kit.Make("cover", variant.transform);
                }
                // The level is inactive when it is registered, so the template itself does not
                // run.
                level.gameObject.SetActive(false);
                Engine.Prefab(level.gameObject);
            }
        }
    }
}
