using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// What every scene builder makes: objects placed under a parent, the main camera, three lives,
    /// sound clips, particle effect prefabs and object sequences. No art: renderers have no sprite.
    /// </summary>
    public static class Kit
    {
        public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component =>
            Make(name, parent, x, y).AddComponent<T>();

        /// <summary>An object with a blank sprite and a box collider, something to click.</summary>
        public static GameObject Button(string name, Transform parent, float x, float y)
        {
            GameObject go = Make(name, parent, x, y);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>();
            return go;
        }

        public static Camera Camera()
        {
            var camera = Make<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            return camera;
        }

        public static LifeHUD Lives()
        {
            var hud = Make<LifeHUD>("Lives", null, -8, 4.5f);
            for (int i = 0; i < 3; i++)
                Make("Life", hud.transform, i * 0.6f, 0);
            return hud;
        }

        public static AudioClip Clip(string name, float seconds = 0.5f) =>
            AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

        /// <summary>A particle effect prefab that cleans itself up when done.</summary>
        public static ParticleSystemCleaner Effect(string name, float seconds = 1)
        {
            var effect = Make<ParticleSystemCleaner>(name);
            effect.gameObject.AddComponent<ParticleSystem>().duration = seconds;
            Engine.Prefab(effect.gameObject);
            return effect;
        }

        /// <summary>An ObjectSequence whose children are named in order; the first is shown.</summary>
        public static ObjectSequence Sequence(string name, Transform parent, float x, float y, params string[] children)
        {
            var sequence = Make<ObjectSequence>(name, parent, x, y);
            for (int i = 0; i < children.Length; i++)
                Make(children[i], sequence.transform).SetActive(i == 0);
            return sequence;
        }
    }
}
