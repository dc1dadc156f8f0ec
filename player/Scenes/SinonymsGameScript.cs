using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Six products, each showing one word of a 13-word sequence where words 2k and 2k+1 are
    /// synonyms (the game draws pairs 0..10 and odd words out up to 12), six places to shuffle them
    /// onto, the salad prefab and the hippo head.
    /// </summary>
    public static class SinonymsGameScript
    {
        static readonly string[] Words =
        {
            "frumos", "aratos", "repede", "iute", "casa", "locuinta", "copil", "prunc", "drum", "cale",
            "vesel", "bucuros", "masa",
        };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::SinonymsGameScript>("SinonymsGameScript");
            game.lifeHud = Kit.Lives();
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.ClickFX = Kit.Clip("click");
            game.StarsFX = Kit.Effect("Stars");
            game.ToAsk = 2;
            game.min = 0;
            game.max = Words.Length - 1;

            game.Saladd = Engine.Prefab(Kit.Make("Salad"));
            game.HipoHead = Kit.Sequence("Hippo", null, 0, -3.5f, "idle", "chewing", "sad");
            game.HipoHeadPosition = Kit.Make("Hippo mouth", null, 0, -3);

            game.Products = new GameObject[6];
            game.Positions = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                float x = -5 + 2 * i, y = 1 + i % 2;
                game.Positions[i] = Kit.Make("place " + (i + 1), null, x, y);
                GameObject product = game.Products[i] = Kit.Make("product " + (i + 1), null, x, y);
                product.AddComponent<SpriteRenderer>();
                product.AddComponent<PolygonCollider2D>();
                Kit.Sequence("words", product.transform, 0, 0, Words);
            }
        }
    }
}
