/*
 * Builds the shooting game: the shared game component with sounds and a replay button, then one
 * bullet prefab, then one ShootPentagons level per entry of Levels. The bullet has zero gravity,
 * the "bullet" tag and a 0.2 circle collider, and every level shares it along with the stars and
 * poof effects. Each level gets a hippo with a head sequence and two child points, then its
 * pentagons. Each pentagon is a sequence of the three kinds, with a box collider, a gravity body
 * and a PentagonController that links back to its level. A level is deactivated before it becomes
 * a prefab.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Two shooting levels (inactive prefabs): the hippo at the left aims at the pointer and shoots
    /// bullets (no gravity) from its launch point; the pentagons are bodies resting on pegs or on each
    /// other, each showing good (0), other (1) or stone (2, not shootable).
    /// </summary>
    public static class ShootPentagonsLevelManager
    {
        /// <summary>
        /// The order sets the kind numbers in Levels: 0 good, 1 other, 2 stone.
        /// </summary>
        static readonly string[] Kinds = { "good", "other", "stone" };

        // Each level's pentagons: x, y, kind, and whether a peg holds it up.
        static readonly float[][] Levels =
        {
            new float[] { 2, 3, 0, 1, 4, -2, 1, 1, 6, 1, 0, 1 },
            new float[] { 2, 3, 0, 1, 4, -1, 2, 1, 4, 0, 0, 0, 6, 3, 1, 1 },
        };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::ShootPentagonsLevelManager>("ShootPentagons");
            game.goodFX = Kit.Clip("good");
            game.clickFX = Kit.Clip("click");
            game.popFX = Kit.Clip("pop");
            game.replayButton = Kit.Button("replay", null, 7.5f, 4.2f);
            var stars = Kit.Effect("Stars");
            var poof = Kit.Effect("Poof", 0.5f);
            var bullet = Kit.Make<Rigidbody2D>("bullet");
            // With no gravity a bullet keeps the velocity it is given and does not drop.
            bullet.gravityScale = 0;
            bullet.tag = "bullet";
            bullet.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
            bullet.gameObject.AddComponent<SpriteRenderer>();
            // One bullet prefab is made here and shared by every level.
            Engine.Prefab(bullet.gameObject);

            game.levels = new ShootPentagons[Levels.Length];
            for (int l = 0; l < Levels.Length; l++)
            {
                var level = game.levels[l] = Kit.Make<ShootPentagons>("Level" + (l + 1));
                level.goodEffectPrefab = stars;
                level.poofEffectPrefab = poof;
                level.bulletPrefab = bullet.gameObject;
                level.hipoTransform = Kit.Make("hippo", level.transform, -6, -2).transform;
                level.hipoHead = Kit.Sequence("head", level.hipoTransform, 0, 0.5f, "calm", "happy");
                // The launch point and target are children of the hippo, one and two units ahead
                // of it, so they move with it.
                level.bulletLaunchPoint = Kit.Make("launch", level.hipoTransform, 1, 0).transform;
                level.bulletLaunchTarget = Kit.Make("target", level.hipoTransform, 2, 0).transform;

                float[] data = Levels[l];
                // Four floats per pentagon: level 1 has 3 pentagons and level 2 has 4. In level 2,
                // (4, -1, 2, 1) is a stone on a peg, and (4, 0, 0, 0) is a good pentagon with no
                // peg that rests on the stone.
                level.pentagons = new ObjectSequence[data.Length / 4];
                for (int i = 0; i < level.pentagons.Length; i++)
                {
                    float x = data[4 * i], y = data[4 * i + 1];
                    var pentagon = level.pentagons[i] = Kit.Sequence("pentagon" + (i + 1), level.transform, x, y, Kinds);
                    // The kind number is stored as a float and cast to pick the shown child.
                    pentagon.setCurrentChildIndex((int)data[4 * i + 2]);
                    foreach (GameObject kind in pentagon.children)
                        kind.AddComponent<SpriteRenderer>();
                    pentagon.gameObject.AddComponent<BoxCollider2D>();
                    // The body has default gravity, so a pentagon falls unless a peg or another
                    // pentagon holds it up.
                    pentagon.gameObject.AddComponent<Rigidbody2D>();
                    pentagon.gameObject.AddComponent<PentagonController>().mainScript = level;
                    // A peg goes 0.6 below the pentagon's centre, and its collider is resized to a
                    // thin 0.8 by 0.2 strip. A flag of 0 adds no peg.
                    if (data[4 * i + 3] > 0)
                        Kit.Button("peg", level.transform, x, y - 0.6f).GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.2f);
                }
                // The level is left inactive so that it stays idle until something activates it.
                level.gameObject.SetActive(false);
                Engine.Prefab(level.gameObject);
            }
        }
    }
}
