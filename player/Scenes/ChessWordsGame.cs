using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Four rows of word frames on each side, each frame holding a word sequence of 38 words: a
    /// singular at an even index, its plural at the next one. A chess piece per row and side; the
    /// left one moves in when its word is asked.
    /// </summary>
    public static class ChessWordsGame
    {
        static readonly string[] Pairs =
        {
            "casa case", "masa mese", "carte carti", "pom pomi", "cal cai", "lup lupi", "urs ursi", "nor nori",
            "lac lacuri", "munte munti", "floare flori", "copac copaci", "frunza frunze", "stea stele",
            "caiet caiete", "creion creioane", "banca banci", "frate frati", "sora surori",
        };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::ChessWordsGame>("ChessWordsGame");
            game.lifeHud = Kit.Lives();
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.ClickFX = Kit.Clip("click");
            game.StarsFX = Kit.Effect("Stars");
            game.orangeCadru = new Sprite { name = "orange" };
            game.whiteCadru = new Sprite { name = "white" };
            game.ToAsk = 2;
            game.jDuration = 1;

            string[] words = string.Join(" ", Pairs).Split(' ');
            string[] sides = { "left", "right" };
            var sequences = new[] { game.LeftWordsSequence = new ObjectSequence[4], game.RightWordsSequence = new ObjectSequence[4] };
            var pieces = new[] { game.LeftChessPieces = new ObjectSequence[4], game.RightChessPieces = new ObjectSequence[4] };
            for (int s = 0; s < 2; s++)
            {
                int sign = 2 * s - 1;
                Transform board = Kit.Make(sides[s] + " pieces", null, 3 * sign).transform;
                for (int i = 0; i < 4; i++)
                {
                    float y = 3 - 2 * i;
                    GameObject frame = Kit.Make(sides[s] + " frame " + (i + 1), null, 13 * sign, y);
                    frame.AddComponent<SpriteRenderer>();
                    sequences[s][i] = Kit.Sequence(sides[s] + " word " + (i + 1), frame.transform, 0, 0, words);
                    if (s == 1) sequences[s][i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
                    pieces[s][i] = Kit.Button(sides[s] + " piece " + (i + 1), board, s == 0 ? -2 : -1.768317f, y).AddComponent<ObjectSequence>();
                }
            }
        }
    }
}
