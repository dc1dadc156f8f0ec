/*
 * Builds the runner game. A floor collider on layer 8 spans every ground plus a margin, and a
 * finish box tagged "Finish" stands one gap past the last ground. Vestor gets a box collider, a
 * body, a sprite, an animator, feet and head points, and a ground mask for layer 8. Then one
 * ground is made per entry of Good, spaced Gap apart from Start. Each ground has a trigger, a post
 * and a sign. The sign's "kind" sequence has good and bad children, and each child holds all the
 * contents, inactive. Good picks which kind each sign shows.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Vestor on a long floor (ground layer 8) that runs right past gates: each ground's child 0 is
    /// the trigger he runs into, child 2 a sign whose "kind" sequence shows "good" or "bad", each
    /// holding the 20 contents. The first ground is where he starts; the finish wall ends the run.
    /// </summary>
    public static class VestorMainGameScript
    {
        /// <summary>
        /// One entry per ground, seven in all. true shows the "good" child (index 0), false the
        /// "bad" one (index 1).
        /// </summary>
        static readonly bool[] Good = { true, true, false, true, false, true, false };

        static readonly string[] Contents =
        {
            "vaca", "vulpe", "veverita", "vapor", "vioara", "varza", "vultur", "vant", "vas", "val",
            "vierme", "vin", "vara", "vatra", "volan", "vraja", "vrabie", "vitel", "vaza", "verde",
        };

        /// <summary>
        /// Grounds stand at x = -6, 6, 18, … up to 66.
        /// </summary>
        const float Start = -6, Gap = 12;

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::VestorMainGameScript>("VestorGame");
            game.lifeHUD = Kit.Lives();
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            game.StarsFX = Kit.Effect("Stars");

            // end = -6 + 12 × 7 = 78, one gap past the last ground at 66, which is where the
            // finish stands.
            float end = Start + Gap * Good.Length;
            // The centre is (-6 + 78) / 2 = 36, and the width is 84 + 10 = 94. So the floor runs
            // from -11 to 83, 5 past each end.
            var floor = Kit.Make<BoxCollider2D>("floor", null, (Start + end) / 2, -4.5f);
            floor.size = new Vector2(end - Start + 10, 1);
            floor.gameObject.layer = 8;
            GameObject finish = Kit.Button("finish", null, end, -2);
            finish.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
            finish.tag = "Finish";

            var vestor = Kit.Make<VestorCotroller>("Vestor", null, Start, -3.5f);
            vestor.gameObject.AddComponent<BoxCollider2D>();
            vestor.rBody = vestor.gameObject.AddComponent<Rigidbody2D>();
            vestor.sRenderer = vestor.gameObject.AddComponent<SpriteRenderer>();
            vestor.anim = vestor.gameObject.AddComponent<Animator>();
            vestor.feet = Kit.Make("feet", vestor.transform, 0, -0.5f).transform;
            vestor.head = Kit.Make("head", vestor.transform, 0, 0.5f).transform;
            // The mask 1 << 8 = 256 selects the same layer 8 that the floor was put on.
            vestor.groundLayer = 1 << 8;
            game.character = vestor;

            game.Grounds = new GameObject[Good.Length];
            for (int i = 0; i < Good.Length; i++)
            {
                GameObject ground = Kit.Make(i == 0 ? "first ground" : "ground " + i, null, Start + Gap * i, -4);
                // Each ground's first child is this trigger, half a unit up.
                Kit.Make<BoxCollider2D>("trigger", ground.transform, 0, 0.5f).isTrigger = true;
                Kit.Make<SpriteRenderer>("post", ground.transform, 0, 1);
                GameObject sign = Kit.Make("sign", ground.transform, 0, 2.5f);
                ObjectSequence kind = Kit.Sequence("kind", sign.transform, 0, 0, "good", "bad");
                foreach (Transform child in kind.transform)
                {
                    // Each good and bad child becomes a sequence over the 20 contents. They are
                    // made inactive, so none shows until one is activated.
                    child.gameObject.AddComponent<ObjectSequence>();
                    foreach (string content in Contents)
                        Kit.Make(content, child).SetActive(false);
                }
                // The shown kind is chosen only after both children are filled.
                kind.setCurrentChildIndex(Good[i] ? 0 : 1);
                game.Grounds[i] = ground;
            }
        }
    }
}
