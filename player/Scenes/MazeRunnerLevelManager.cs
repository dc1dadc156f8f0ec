using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Two maze levels (inactive prefabs): path cells in walking order, each showing a piece at a
    /// rotation, two sample pieces to fill the cells the level hides, the OK button and the walker.
    /// </summary>
    public static class MazeRunnerLevelManager
    {
        static readonly string[] Pieces = { "straight", "corner", "end" };

        // Each level's path: x, y, piece, angle per cell. Inner cells that can go missing are either
        // different pieces or the same piece at the same angle, so a sample fits one kind of cell.
        static readonly float[][] Paths =
        {
            new float[] { -4, -1, 2, 0, -2, -1, 0, 0, 0, -1, 0, 0, 2, -1, 1, 90, 2, 1, 2, 270 },
            new float[] { -2, -2, 2, 90, -2, 0, 0, 90, -2, 2, 1, 0, 0, 2, 2, 180 },
        };

        const int Samples = 2;

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::MazeRunnerLevelManager>("MazeRunner");
            game.lifeHUD = Kit.Lives();
            game.goodFX = Kit.Clip("good");
            game.clickFX = Kit.Clip("click");
            game.badFX = Kit.Clip("bad");
            game.replayButton = Kit.Button("replay", null, 7.5f, 4.2f);
            var stars = Kit.Effect("Stars");

            game.levels = new MazeRunner[Paths.Length];
            for (int l = 0; l < Paths.Length; l++)
            {
                var level = game.levels[l] = Kit.Make<MazeRunner>("Maze" + (l + 1));
                level.goodEffectPrefab = stars;
                float[] path = Paths[l];
                level.goodPieces = new ObjectSequence[path.Length / 4];
                for (int i = 0; i < level.goodPieces.Length; i++)
                {
                    var cell = level.goodPieces[i] = Piece("cell" + i, level.transform, path[4 * i], path[4 * i + 1], (int)path[4 * i + 2]);
                    cell.transform.rotation = Quaternion.Euler(0, 0, path[4 * i + 3]);
                    cell.gameObject.AddComponent<MazeCellController>();
                }
                level.samplePieces = new ObjectSequence[Samples];
                for (int i = 0; i < Samples; i++)
                {
                    level.samplePieces[i] = Piece("sample" + (i + 1), level.transform, -3 + 2 * i, -4, 0);
                    level.samplePieces[i].gameObject.AddComponent<BoxCollider2D>();
                }
                level.okButton = Kit.Button("ok", level.transform, 3, -4);
                level.rockarelAnimator = Kit.Make<Animator>("walker", level.transform, path[0], path[1]);
                level.rockarelAnimator.enabled = false;
                level.rockarel = level.rockarelAnimator.transform;
                level.gameObject.SetActive(false);
                Engine.Prefab(level.gameObject);
            }
        }

        /// <summary>An object sequence of every piece, each with a blank sprite, showing one.</summary>
        static ObjectSequence Piece(string name, Transform parent, float x, float y, int shown)
        {
            ObjectSequence sequence = Kit.Sequence(name, parent, x, y, Pieces);
            foreach (GameObject piece in sequence.children)
                piece.AddComponent<SpriteRenderer>();
            sequence.setCurrentChildIndex(shown);
            return sequence;
        }
    }
}
