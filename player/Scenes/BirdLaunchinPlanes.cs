/*
 * Builds the BirdLaunchinPlanes scene. The bird sits near the left edge, and its spawn point and
 * launch target are its children. The game component gets its clips, effects, progress bar and
 * plane prefab. Two columns of static planes are placed, each plane with a spawn marker at x 1 on
 * its row, and there is a wall above and below. Plane makes a movable plane whose type is a shown
 * child. Static builds on Plane and makes that plane stay put.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The bird on the left turns toward the pointer and launches planes (three types) at two
    /// columns of static planes whose types pair up, so three of a kind can pop; new rows come in
    /// from the right. Two pops fill the bar; the planes reach the line x -4.5 after two row moves.
    /// </summary>
    public static class BirdLaunchinPlanes
    {
        static readonly string[] Types = { "red", "blue", "green" };
        /// <summary>
        /// Each entry is an index into Types. The front column has eight planes and the back column
        /// seven, so the back column's rows fall half a step between the front column's rows.
        /// </summary>
        static readonly int[] FrontColumn = { 0, 0, 1, 1, 2, 2, 0, 0 }, BackColumn = { 1, 2, 0, 1, 2, 0, 1 };

        static ObjectSequence Plane(string name, float x, float y, int type)
        {
            // The sequence starts with red shown, and setCurrentChildIndex then picks the type.
            ObjectSequence plane = Kit.Sequence(name, null, x, y, Types);
            plane.tag = "plane";
            plane.setCurrentChildIndex(type);
            // The children from Kit.Sequence have no renderer of their own, so each one gets a
            // sprite renderer here.
            foreach (GameObject child in plane.children)
                child.AddComponent<SpriteRenderer>();
            // With zero gravity, a launched plane is not pulled downward as it flies.
            plane.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            plane.gameObject.AddComponent<CircleCollider2D>();
            return plane;
        }

        static ObjectSequence Static(string name, float x, float y, int type)
        {
            ObjectSequence plane = Plane(name, x, y, type);
            // A kinematic body is not pushed by collisions, and a trigger collider reports
            // overlaps without a physical response. The mirrored x scale flips the plane to face
            // left.
            plane.GetComponent<Rigidbody2D>().isKinematic = true;
            plane.GetComponent<CircleCollider2D>().isTrigger = true;
            plane.transform.localScale = new Vector3(-1, 1, 1);
            return plane;
        }

        public static void Build()
        {
            Kit.Camera();
            // The spawn point and launch target are children of the bird, so they turn with it.
            Transform bird = Kit.Make<BirdWingController>("Bird", null, -7, 0).transform;
            Transform spawn = Kit.Make("SpawnPoint", bird, 0.8f, 0).transform;
            var game = Kit.Make<global::BirdLaunchinPlanes>("BirdLaunchinPlanes");
            game.goodFX = Kit.Clip("good");
            game.clickFX = Kit.Clip("click");
            game.popFX = Kit.Clip("pop");
            game.nearbyPlanesRadius = 0.6f;
            game.rowMoveTime = 10;
            // With three planes to a pop, six planes make the two pops that fill the bar.
            game.planesNeededForWin = 6;
            game.goodEffectPrefab = Kit.Effect("Stars");
            game.poofEffectPrefab = Kit.Effect("Poof", 0.5f);
            game.progressBarFill = Kit.Make("Fill", Kit.Make("ProgressBar", null, 0, 4.6f).transform).transform;
            // The fill starts with zero width.
            game.progressBarFill.localScale = new Vector3(0, 1, 1);
            game.planePrefab = Engine.Prefab(Plane("Plane", 0, 0, 0).gameObject);
            game.planeSpawnPoint = spawn;
            game.launchTarget = Kit.Make("LaunchTarget", bird, 2, 0).transform;

            // The front column takes indices 0 to 7 and the back column takes 8 to 14, which makes
            // 15 slots.
            game.staticPlanes = new ObjectSequence[FrontColumn.Length + BackColumn.Length];
            game.firstSpawnPoints = new Transform[FrontColumn.Length];
            game.secondSpawnPoints = new Transform[BackColumn.Length];
            for (int i = 0; i < FrontColumn.Length; i++)
            {
                // y = i - 3.5 runs from -3.5 to 3.5 for i from 0 to 7.
                game.staticPlanes[i] = Static("Plane " + (i + 1), -2, i - 3.5f, FrontColumn[i]);
                game.firstSpawnPoints[i] = Kit.Make("SpawnA", null, 1, i - 3.5f).transform;
            }
            for (int i = 0; i < BackColumn.Length; i++)
            {
                // The back planes sit at y -3 to 3, and their names go on from "Plane 9" to "Plane
                // 15".
                game.staticPlanes[FrontColumn.Length + i] = Static("Plane " + (FrontColumn.Length + i + 1), -0.5f, i - 3, BackColumn[i]);
                game.secondSpawnPoints[i] = Kit.Make("SpawnB", null, 1, i - 3).transform;
            }

            // The walls are 20 wide and sit at y ±4.7, just beyond the outermost planes at ±3.5.
            foreach (float y in new[] { 4.7f, -4.7f })
            {
                GameObject wall = Kit.Make(y > 0 ? "TopWall" : "BottomWall", null, 0, y);
                wall.tag = "wall";
                wall.AddComponent<BoxCollider2D>().size = new Vector2(20, 0.4f);
            }
        }
    }
}
