using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Six word slots, each able to show 33 words: 0..27 with one gap (child 0 covers it, child 1
    /// "gap" shows the note that fills it), 28..32 with two gaps ("1" and "2", each a cover and a
    /// clickable "gap"), and a button per note. Each slot has rows of its own, so words never overlap.
    /// </summary>
    public static class WordsAndMusicalNotesGame
    {
        static readonly string[] Notes = { "do", "re", "mi", "fa", "sol", "la", "si" };

        // The bracketed syllables are the gaps, filled by the note of that name.
        static readonly string[] Words =
        {
            "[do]mino", "[re]ge", "[mi]nge", "[fa]ta", "[sol]dat", "[la]pte", "[si]rop",
            "[do]ctor", "[re]chin", "[mi]ere", "[fa]ina", "[sol]nita", "[la]lea", "[si]guranta",
            "[do]vleac", "pe[re]", "[mi]c", "[fa]g", "[sol]ar", "[la]mpa", "ma[si]na",
            "[do]p", "be[re]", "ca[mi]la", "[fa]rfurie", "para[sol]", "co[la]", "pa[si]",
            "[do][mi]no", "[re][mi]za", "[fa][sol]e", "[si][la]ba", "[do][la]r",
        };

        const int Slots = 6;

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::WordsAndMusicalNotesGame>("WordsAndMusicalNotesGame");
            game.lifeHud = Kit.Lives();
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.ClickFX = Kit.Clip("click");
            game.StarsFX = Kit.Effect("Stars");

            game.Buttons = new GameObject[Notes.Length];
            for (int n = 0; n < Notes.Length; n++)
                game.Buttons[n] = Kit.Button(char.ToUpper(Notes[n][0]) + Notes[n].Substring(1), null, -4.5f + 1.5f * n, -4.5f);

            game.Words = new ObjectSequence[Slots];
            for (int s = 0; s < Slots; s++)
            {
                ObjectSequence slot = game.Words[s] = Kit.Make<ObjectSequence>("Word" + (s + 1), null, 0, 0);
                var rows = slot.gameObject.AddComponent<WordPositions>();
                rows.yPosition = new float[5];
                for (int k = 0; k < 5; k++)
                    rows.yPosition[k] = 3.5f - 1.5f * k - 0.25f * s;
                foreach (string word in Words)
                {
                    string[] parts = word.Split('[', ']');
                    GameObject child = Kit.Make(string.Concat(parts[0], "_", parts[2], parts.Length > 3 ? "_" + parts[4] : ""), slot.transform);
                    child.SetActive(slot.transform.childCount == 1);
                    if (parts.Length > 3)
                    {
                        Gap(Kit.Make("1", child.transform, -0.5f, 0).transform, parts[1], 0.8f);
                        Gap(Kit.Make("2", child.transform, 0.5f, 0).transform, parts[3], 0.8f);
                    }
                    else
                    {
                        Gap(child.transform, parts[1], 0);
                        child.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.25f);
                    }
                }
            }
        }

        /// <summary>A cover, then the "gap" sequence of notes showing the right one; clickable when width is set.</summary>
        static void Gap(Transform parent, string note, float width)
        {
            Kit.Make<SpriteRenderer>("cover", parent);
            ObjectSequence gap = Kit.Sequence("gap", parent, 0, 0, Notes);
            foreach (Transform child in gap.transform)
                child.gameObject.AddComponent<SpriteRenderer>();
            gap.setCurrentChildIndex(System.Array.IndexOf(Notes, note));
            if (width > 0)
                gap.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, 0.25f);
        }
    }
}
