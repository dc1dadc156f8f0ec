using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The owl's three faces, words named after their syllable count ("2 ca-sa"), and three
    /// balloons (one, two, three syllables) that rise from the bottom to the middle and on to the top.
    /// </summary>
    public static class OwlSylabelCounter
    {
        static readonly string[] Words =
        {
            "1 mar", "2 ca-sa", "3 pi-si-ca", "1 urs", "2 mă-ră", "3 a-ri-ci", "1 cal", "2 lu-na", "3 ba-na-na",
        };

        public static void Build()
        {
            Kit.Camera();
            var game = Kit.Make<global::OwlSylabelCounter>("OwlSylabelCounter");
            game.lifeHud = Kit.Lives();
            game.goodFX = Kit.Clip("good");
            game.badFX = Kit.Clip("bad");
            game.toAsk = 4;
            game.badEffectPrefab = Kit.Effect("Pop");
            game.owl = Kit.Sequence("Owl", null, -6, 2, "neutral", "sad", "happy");
            game.words = Kit.Sequence("Words", null, 0, 3, Words);

            game.baloons = new GameObject[3];
            game.bottomPositions = new Transform[3];
            game.middlePositions = new Transform[3];
            game.topPositions = new Transform[3];
            Transform positions = Kit.Make("Positions").transform;
            for (int i = 0; i < 3; i++)
            {
                float x = -3 + 3 * i;
                game.baloons[i] = Kit.Button("Balloon" + (i + 1), null, x, -7);
                game.bottomPositions[i] = Kit.Make("Bottom" + (i + 1), positions, x, -7).transform;
                game.middlePositions[i] = Kit.Make("Middle" + (i + 1), positions, x, -1).transform;
                game.topPositions[i] = Kit.Make("Top" + (i + 1), positions, x, 7).transform;
            }
        }
    }
}
