// Stand-in for the Unity engine (UnityEngine): assets and built-in components - TextAsset, Sprite, Texture2D (blank PNG),
// RenderTexture, Font, Shader, Camera, Animator, ParticleSystem, SpriteRenderer, BoxCollider. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

        /// <summary>
        /// Both do nothing, unlike Unity, which copies pixels from the active render target and
        /// uploads them.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>
        /// Unity encodes the texture's real pixels; this always writes an all-black 8-bit RGB PNG
        /// of width by height.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] head = new byte[13];
            BigEndian(head, 0, (uint)width);
            BigEndian(head, 4, (uint)height);
            head[8] = 8; head[9] = 2;
            Chunk(png, "IHDR", head);
            MemoryStream data = new MemoryStream();
            using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row);
            }
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
            }
            BigEndian(b, 8 + data.Length, ~crc);
            s.Write(b);
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
        internal static Sprite Blank(string name)
        {
            return new Sprite { texture = new Texture2D(2, 2) { name = name }, rect = new Rect(0, 0, 2, 2), name = name };
        }
    }

    public class Font : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Unity gives null for a shader it cannot find; here any name gives a new Shader.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float orthographicSize { get; set; } = 1;
        public void Render() { }

        /// <summary>
        /// Unlike Unity, this assumes an unrotated orthographic camera and ignores rect: with
        /// orthographicSize 5 on a 1920x1080 screen, a point at the camera's x and y lands at (960,
        /// 540).
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float h = 2 * orthographicSize, w = h * Screen.width / Screen.height;
            return new Vector3((d.x / w + 0.5f) * Screen.width, (d.y / h + 0.5f) * Screen.height, d.z);
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        // Every state played or trigger set, in order; no clip runs.
        public List<string> played = new List<string>();
        float time;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { played.Add(stateName); time = normalizedTime; }
        public void PlayInFixedTime(string stateName) { played.Add(stateName); time = 0; }
        public void SetTrigger(string name) { played.Add(name); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = time }; }
    }

    public class ParticleSystem : Component
    {
        bool playing = true;

        IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.playing = true; }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.playing = false; }
        public void Clear(bool withChildren) { }
        /// <summary>
        /// Unlike Unity, this ignores particles: a system counts as alive from creation until Stop,
        /// and again after Play.
        /// </summary>
        public bool IsAlive(bool withChildren) { return Systems(withChildren).Any(p => p.playing); }
    }

    public class SpriteRenderer : Component { }

    public class BoxCollider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 size { get; set; } = Vector3.one;
    }
}
