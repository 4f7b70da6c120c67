// Plain stand-in for the Unity engine: renderers, sprites, textures, audio, logs, gizmos, resources
// and scene loading. Nothing is drawn or heard: renderers hold values, sounds and logs are printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX, flipY;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Rect and pivot are ignored here and the sprite only takes the texture's name, whereas
        /// Unity cuts the sprite from that rect of the texture around that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? "" };
    }

    public enum TextureFormat { RGBA32, ARGB32, RGB24 }

    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            this.width = width; this.height = height; pixels = new Color[width * height];
        }
        public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
        /// <summary>
        /// The body is empty, so pixels stay in the array, while Unity's Apply uploads the set
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>The stand-in's sound: each play prints the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) Engine.Print("[sound] " + c.name); }
        public void Play() { if (clip != null) { Engine.Print("[sound] " + clip.name + (loop ? " (loop)" : "")); } }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("[log] " + message);
        public static void LogError(object message) => Engine.Print("[error] " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
    }

    /// <summary>Prefabs the host registers under their Resources paths.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var o) ? o as T : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneName);
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}
