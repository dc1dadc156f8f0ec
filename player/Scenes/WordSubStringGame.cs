using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Four word slots, each able to show any of 48 words that hold exactly one of the groups
    /// che, chi, ghe, ghi (child 0 of a word covers it until found), and the group display: the
    /// groups chi, ghe, che, ghi in that order, each spelled by one letter sequence per letter.
    /// </summary>
    public static class WordSubStringGame
    {
        // Four slots at most: the two slots with the asked group and one slot for each other group.
        const int Slots = 4;

        static readonly string[] Words =
        {
            "cheie", "chitara", "gheata", "ghinda", "ochelari", "ochi", "ghetar", "ghid",
            "ureche", "rochie", "ghem", "ghiozdan", "chec", "chibrit", "gheara", "ghiveci",
            "chelner", "chiuveta", "ghepard", "ghimpe", "chenar", "chirie", "ghete", "ghiocel",
            "veche", "unchi", "gheizer", "unghie", "pereche", "genunchi", "ingheta", "ghidon",
            "chestie", "chip", "veghe", "ghiseu", "tichet", "chimie", "ghemulet", "ghirlanda",
            "cheag", "chifla", "unghere", "ghilotina", "chelie", "ciorchine", "ghemotoc", "ghicitoare",
        };

        static readonly string[] Groups = { "chi", "ghe", "che", "ghi" };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::WordSubStringGame>("WordSubStringGame");
            game.lifeHud = Kit.Lives();
            game.GoodFX = Kit.Clip("good");
            game.BadFX = Kit.Clip("bad");
            game.StarsFX = Kit.Effect("Stars");
            game.ToAsk = 3;

            game.TypeSequence = Kit.Sequence("Group", null, 0, 3, Groups);
            foreach (Transform group in game.TypeSequence.transform)
            {
                for (int i = 0; i < 3; i++)
                    Kit.Sequence("letter" + (i + 1), group, i - 1, 0, "c", "g", "h", "e", "i");
            }

            game.Words = new ObjectSequence[Slots];
            for (int s = 0; s < Slots; s++)
            {
                game.Words[s] = Kit.Sequence("Word" + (s + 1), null, -4.5f + 3 * s, 0, Words);
                game.Words[s].gameObject.AddComponent<BoxCollider2D>();
                foreach (Transform word in game.Words[s].transform)
                    Kit.Make<SpriteRenderer>("cover", word);
            }
        }
    }
}
