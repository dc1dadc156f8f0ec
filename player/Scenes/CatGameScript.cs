using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Three levels, each a ball in the middle and cats coming at it along the diagonal from the
    /// lower left, the first about two seconds after the level starts, then one every 1.4 s.
    /// </summary>
    public static class CatGameScript
    {
        static readonly float[][] Cats = { new[] { -3.5f, -5.5f, -7.5f }, new[] { -4f, -6f }, new[] { -4.5f, -6.5f } };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::CatGameScript>("CatGameScript");
            game.ClickFX = Kit.Clip("click");
            game.BadFX = Kit.Clip("bad");
            game.lifeHud = Kit.Lives();
            game.speed = 1;
            game.BlackScreen = Kit.Make<SpriteRenderer>("BlackScreen", null, 0, 0).gameObject;
            game.BlackScreen.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
            game.Level = Kit.Sequence("Levels", null, 0, 0, "Level 1", "Level 2", "Level 3");
            for (int level = 0; level < Cats.Length; level++)
            {
                Transform parent = game.Level.transform.GetChild(level);
                GameObject ball = Kit.Make("Ball", parent);
                ball.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                ball.AddComponent<SpriteRenderer>();
                ball.AddComponent<CircleCollider2D>();
                ball.AddComponent<Rigidbody2D>().gravityScale = 0;
                for (int i = 0; i < Cats[level].Length; i++)
                {
                    GameObject cat = Kit.Button("Pisici " + (i + 1), parent, Cats[level][i], Cats[level][i]);
                    cat.AddComponent<BounceTowardPlayer>().speed = 2;
                }
            }
        }
    }
}
