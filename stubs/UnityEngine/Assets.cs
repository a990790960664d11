// Stand-in for UnityEngine's assets and media components: Resources, TextAsset, Texture2D, Sprite, AudioClip, AudioSource, Animator, SpriteRenderer, Camera.
using System;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Reads AppContext.BaseDirectory/Resources/&lt;path&gt;.* as a TextAsset or (PNG) Texture2D; null when missing.</summary>
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            // Only a TextAsset or a PNG Texture2D can be found in this stub, and any other
            // requested type gives null, unlike Unity, which loads any asset type from Resources.
            foreach (string f in Directory.GetFiles(dir, file + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) != file || f.EndsWith(".meta"))
                {
                    continue;
                }
                bool image = f.EndsWith(".png", StringComparison.OrdinalIgnoreCase);
                if (type == typeof(Texture2D) && image)
                {
                    Texture2D tex = Texture2D.FromPng(File.ReadAllBytes(f));
                    tex.name = file;
                    return tex;
                }
                if (type == typeof(TextAsset) && !image)
                {
                    return new TextAsset(File.ReadAllText(f)) { name = file };
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }

        public override string ToString() { return text; }
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp,
    }

    /// <summary>Pixels kept as Colors, row 0 at the bottom as in Unity.</summary>
    public class Texture2D : Object
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        /// <summary>
        /// Does nothing in this stub, since pixels are read straight from the array; Unity uploads
        /// the changes to the GPU here.
        /// </summary>
        public void Apply() { }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            return Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1);
        }

        /// <summary>Decodes a PNG; the file's top row becomes y = height - 1.</summary>
        internal static Texture2D FromPng(byte[] bytes)
        {
            ImageResult img = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
            Texture2D tex = new Texture2D(img.Width, img.Height);
            for (int y = 0; y < img.Height; y++)
            {
                for (int x = 0; x < img.Width; x++)
                {
                    int i = ((img.Height - 1 - y) * img.Width + x) * 4;
                    tex.pixels[y * img.Width + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
                }
            }
            return tex;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>A sprite over the texture's rect (pixels, from the bottom-left).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The pivot and pixelsPerUnit arguments are ignored in this stub, unlike Unity, which
            // keeps them on the sprite.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>A silent clip.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only the name is kept; Unity uses the length, channels and frequency to size the
            // clip.
            return new AudioClip { name = name };
        }
    }

    /// <summary>Plays nothing aloud; keeps what would be heard so tests can see it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>Stand-in: the last clip given to PlayOneShot.</summary>
        public AudioClip lastOneShot { get; private set; }

        /// <summary>Nothing to hear: the clip set is what plays.</summary>
        public void Play() { }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                lastOneShot = oneShot;
            }
        }
    }

    /// <summary>Keeps the name of the state last played.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Stand-in: the state last passed to Play.</summary>
        public string stateName { get; private set; } = "";

        public void Play(string state) { stateName = state; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Orthographic camera: Screen.height / (2 * orthographicSize) pixels per world unit.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first active, enabled camera.</summary>
        public static Camera main
        {
            // Unity's Camera.main is the first enabled camera tagged MainCamera; this stub checks
            // no tag.
            get { return Behaviour.FirstEnabled<Camera>(); }
        }

        float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (s.x - Screen.width / 2f) / PixelsPerUnit, cam.y + (s.y - Screen.height / 2f) / PixelsPerUnit, cam.z + s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 cam = transform.position;
            // Gives z = 0 in this stub, where Unity gives the point's distance from the camera.
            return new Vector3((w.x - cam.x) * PixelsPerUnit + Screen.width / 2f, (w.y - cam.y) * PixelsPerUnit + Screen.height / 2f, 0);
        }
    }
}
