/*
 * Builds the word-sorting game. The word sequence starts at x 12, holding one child sequence per
 * group with six words each. A cover card sequence has a trigger collider and a kinematic body,
 * and there are two baskets. Two DOTween moves of the word sequence are created paused and kept
 * after they finish. "moveIn" slides it to x 0 and then calls game.SetActive, and "moveOut" slides
 * it to x -12 and then calls RessetComponents.
 */
using DG.Tweening;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Words in two groups (child 0 plural, child 1 singular), the cover card that flies into a
    /// basket, the two baskets, and the scene's "moveIn" and "moveOut" tweens of the word.
    /// </summary>
    public static class WordGenreSelector
    {
        /// <summary>
        /// The first entry names the group child and the rest are its words. The plural and
        /// singular forms of each word share the same position in their groups.
        /// </summary>
        static readonly string[][] Groups =
        {
            new[] { "Plural", "copii", "mere", "case", "flori", "carti", "pisici" },
            new[] { "Singular", "copil", "mar", "casa", "floare", "carte", "pisica" },
        };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::WordGenreSelector>("WordGenreSelector");
            game.lifeHUD = Kit.Lives();
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.PoofFX = Kit.Effect("Poof");
            game.StarsFX = Kit.Effect("Stars");
            game.ToAsk = 3;

            game.WordsSequence = Kit.Sequence("Words", null, 12, 1);
            foreach (string[] group in Groups)
                Kit.Sequence(group[0], game.WordsSequence.transform, 0, 0, group[1..]);

            game.CoverSequence = Kit.Sequence("Cover", null, 0, 1, "card", "singular card", "plural card");
            game.CoverSequence.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            // A kinematic body keeps gravity from moving the card while its trigger still reports
            // contacts.
            game.CoverSequence.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;

            game.SingularBasket = Kit.Button("SingularBasket", null, -5.736f, -3);
            game.PluralBasket = Kit.Button("PluralBasket", null, 4.773f, -3);

            Transform word = game.WordsSequence.transform;
            // SetAutoKill(false) keeps the tween after it completes, so it can be replayed through
            // its id. Pause stops it from running at build time.
            word.DOMoveX(0, 1).SetId("moveIn").SetAutoKill(false).Pause().OnComplete(game.SetActive);
            // The word sequence starts at 12 and leaves toward -12, so it enters from the right
            // and exits to the left.
            word.DOMoveX(-12, 1).SetId("moveOut").SetAutoKill(false).Pause().OnComplete(game.RessetComponents);
        }
    }
}
