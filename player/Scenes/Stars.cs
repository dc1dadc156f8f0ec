using UnityEngine;

namespace Scenes
{
    /// <summary>A spawner of stars along the bottom; each star floats up (negative gravity) and sways.</summary>
    public static class Stars
    {
        public static void Build()
        {
            Kit.Camera();
            var spawner = Kit.Make<StarsSpawner>("StarsSpawner");
            spawner.minX = -7;
            spawner.maxX = 7;
            spawner.minY = -6;

            GameObject star = Kit.Make("Star");
            star.AddComponent<SpriteRenderer>();
            star.AddComponent<Rigidbody2D>().gravityScale = -0.2f;
            star.AddComponent<StarsDestroer>();
            spawner.Star = Engine.Prefab(star);
        }
    }
}
