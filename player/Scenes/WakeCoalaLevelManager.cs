using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Two levels (inactive prefabs), laid out for plain falling: the ball hangs still until clicked,
    /// then falls and pushes down what it lands on. The chestnut, the bomb and the plank hang in the
    /// air (no gravity) until pushed; the koala sits still. Level 1: the ball is over the chestnut,
    /// over the koala. Level 2: the ball falls past everything unless the plank is dragged under it,
    /// wide enough to reach the chestnut (win) or the bomb hanging above it (boom).
    /// </summary>
    public static class WakeCoalaLevelManager
    {
        // Each level: x, y of the ball, the chestnut, the koala, the plank, then the bomb if any.
        static readonly float[][] Levels =
        {
            new float[] { 0, 4, 0, 1, 0, -3.5f, 5, 4 },
            new float[] { -2, 4, 1.5f, -0.5f, 1.5f, -3.5f, 5, 4, 1.5f, 1.5f },
        };

        static readonly string[] Heads = { "asleep", "dozing", "awake", "awake-happy" };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::WakeCoalaLevelManager>("WakeCoala");
            game.lifeHUD = Kit.Lives();
            game.goodFX = Kit.Clip("good");
            game.clickFX = Kit.Clip("click");
            game.badFX = Kit.Clip("bad");
            game.replayButton = Kit.Button("replay", null, 7.5f, 4.2f);
            var stars = Kit.Effect("Stars");
            var boom = Kit.Effect("Boom");

            game.levels = new WakeCoala[Levels.Length];
            for (int l = 0; l < Levels.Length; l++)
            {
                float[] at = Levels[l];
                var level = game.levels[l] = Kit.Make<WakeCoala>("Level" + (l + 1));
                level.goodEffectPrefab = stars;
                level.boomEffectPrefab = boom;

                var ball = Body("ball", level.transform, at[0], at[1]).gameObject.AddComponent<CoalaBallController>();
                ball.mainScript = level;
                ball.thisRigidbody2D = ball.GetComponent<Rigidbody2D>();
                ball.thisRigidbody2D.isKinematic = true;
                ball.thisRigidbody2D.gravityScale = 1;
                level.castana = Body("castana", level.transform, at[2], at[3]).gameObject;
                level.coala = Kit.Button("coala", level.transform, at[4], at[5]);
                level.coala.GetComponent<BoxCollider2D>().size = new Vector2(2.5f, 1);
                level.coalaHead = Kit.Sequence("head", level.coala.transform, 0, 1, Heads);
                Rigidbody2D plank = Body("plank", level.transform, at[6], at[7], new Vector2(4.5f, 0.3f));
                plank.gameObject.AddComponent<CoalaItemController>().mainScript = level;
                if (at.Length > 8)
                    Body("bomba", level.transform, at[8], at[9]);

                level.gameObject.SetActive(false);
                Engine.Prefab(level.gameObject);
            }
        }

        /// <summary>A body hanging still: a ball-sized circle, or a box of the given size.</summary>
        static Rigidbody2D Body(string name, Transform parent, float x, float y, Vector2 box = default)
        {
            var body = Kit.Make<Rigidbody2D>(name, parent, x, y);
            body.gravityScale = 0;
            body.gameObject.AddComponent<SpriteRenderer>();
            if (box == default)
                body.gameObject.AddComponent<CircleCollider2D>().radius = 0.4f;
            else
                body.gameObject.AddComponent<BoxCollider2D>().size = box;
            return body;
        }
    }
}
