using System.Linq;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The note prefab (child "bad" costs a life, child "good" scores; it floats up, shaking), the
    /// two digits of the count, the stars effect and the strip along the bottom where notes appear.
    /// </summary>
    public static class MusicAndNotesGameScript
    {
        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::MusicAndNotesGameScript>("MusicAndNotes");
            game.lifeHUD = Kit.Lives();
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            game.StarsFX = Kit.Effect("Stars");
            game.minX = -7;
            game.maxX = 7;
            game.minY = -5;

            game.Note = Kit.Sequence("Note", null, 0, 0, "bad", "good");
            game.Note.gameObject.AddComponent<SpriteRenderer>();
            game.Note.gameObject.AddComponent<BoxCollider2D>();
            game.Note.gameObject.AddComponent<NotesDestroyer>();
            Engine.Prefab(game.Note.gameObject);

            string[] digits = Enumerable.Range(0, 10).Select(d => d.ToString()).ToArray();
            game.Numbers = new[] { Kit.Sequence("Tens", null, 6, 4, digits), Kit.Sequence("Units", null, 7, 4, digits) };
        }
    }
}
