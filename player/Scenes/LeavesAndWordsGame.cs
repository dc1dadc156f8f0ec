using System.Linq;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Leaf layouts for words of 4 to 10 letters, one leaf a letter (child 0 covers it, child 1
    /// shows it), the letter prefab with a child per letter of the game's words, and the n and m
    /// buttons.
    /// </summary>
    public static class LeavesAndWordsGame
    {
        const string Letters = "abcdeijlmnoprstuvzâîă";

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::LeavesAndWordsGame>("LeavesAndWordsGame");
            game.lifeHud = Kit.Lives();
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.ClickFX = Kit.Clip("click");
            game.StarsFX = Kit.Effect("Stars");
            game.yValue = 0.3f;

            game.Buttons = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                game.Buttons[i] = Kit.Make("button " + "nm"[i], null, -1 + 2 * i, -3.5f);
                game.Buttons[i].AddComponent<SpriteRenderer>();
                game.Buttons[i].AddComponent<CircleCollider2D>();
            }

            game.LetterSequence = Kit.Sequence("Letters", null, 0, 0, Letters.Select(c => c.ToString()).ToArray());
            Engine.Prefab(game.LetterSequence.gameObject);

            game.Leaves = Kit.Make<EduUtils.Visual.ObjectSequence>("Leaves", null, 0, 1);
            for (int length = 4; length <= 10; length++)
            {
                GameObject layout = Kit.Make(length + " leaves", game.Leaves.transform);
                layout.SetActive(length == 4);
                for (int i = 0; i < length; i++)
                {
                    var leaf = Kit.Sequence("leaf " + (i + 1), layout.transform, 1.2f * (i - (length - 1) / 2f), 0, "covered", "open");
                    leaf.gameObject.AddComponent<PolygonCollider2D>();
                }
            }
        }
    }
}
