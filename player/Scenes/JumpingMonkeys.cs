using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// A monkey paces between x -3 and 3 under the base monkey at (0, 0) and jumps 4 up; two
    /// landings on the stack raise the camera, with the banana above the base and the last banana
    /// above the second monkey, all in the stack's column.
    /// </summary>
    public static class JumpingMonkeys
    {
        public static void Build()
        {
            Camera camera = Kit.Camera();
            var game = Kit.Make<global::JumpingMonkeys>("JumpingMonkeys");
            game.lifeHUD = Kit.Lives();
            game.goodFX = Kit.Clip("good");
            game.clickFX = Kit.Clip("click");
            game.badFX = Kit.Clip("bad");
            game.monkeyMoveMinX = -3;
            game.monkeyMoveMaxX = 3;
            game.monkeyMoveSpeed = 3;
            game.goodEffectPrefab = Kit.Effect("Stars");
            game.cameraTransform = camera.transform;
            game.monkeySpwnPoint = Kit.Make("MonkeySpawn", camera.transform, 0, -2).transform;

            ObjectSequence monkey = Kit.Sequence("Monkey", null, 0, 0, "jump", "sit", "fall", "walk");
            monkey.setCurrentChildIndex(3);
            foreach (GameObject pose in monkey.children)
                pose.AddComponent<SpriteRenderer>();
            monkey.tag = "monkey";
            monkey.gameObject.AddComponent<PolygonCollider2D>().enabled = false;
            monkey.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            game.monkeyPrefab = Engine.Prefab(monkey.gameObject);

            GameObject baseMonkey = Kit.Button("BaseMonkey", null, 0, 0);
            baseMonkey.tag = "monkey";
            string[] tags = { "banana", "lastBanana" };
            for (int i = 0; i < tags.Length; i++)
            {
                GameObject banana = Kit.Button(i == 0 ? "Banana" : "LastBanana", null, 0, 2.2f + 2.3f * i);
                banana.tag = tags[i];
                banana.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }
        }
    }
}
