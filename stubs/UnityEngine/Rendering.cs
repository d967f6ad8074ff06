// Stand-in for the Unity engine: cameras, renderers, sprites, textures, materials, text assets, particles and audio.
// Nothing is drawn or played: these keep what they are given, and a texture's pixels stay blank.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        SolidColor = 2,
        Depth = 3
    }

    public sealed class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;
        public float depth;
        public bool orthographic = true;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.AllObjects())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        // Orthographic: the screen's height spans 2 × orthographicSize world units around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            // Unlike Unity, which uses the camera's projection, rotation and viewport rect, this
            // maps every camera as an unrotated orthographic one over the whole screen, whatever
            // orthographic and rect hold.
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return new Vector3(camera.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                camera.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                camera.z + position.z);
        }

        // Nothing is drawn.
        public void Render()
        {
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Animator : Behaviour
    {
        // The state last asked for; there is no animation playing.
        public string currentState;

        public void PlayInFixedTime(string stateName)
        {
            currentState = stateName;
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public Color startColor = Color.white;
        internal Vector3 _shapeScale = Vector3.one;

        public EmissionModule emission { get { return new EmissionModule(); } }

        public ShapeModule shape { get { return new ShapeModule(this); } }

        public struct Burst
        {
            /// <summary>
            /// The time and count are dropped here and SetBursts below stores nothing, while in
            /// Unity the bursts set on the emission module decide what the system emits.
            /// </summary>
            public Burst(float time, short count)
            {
            }
        }

        public struct EmissionModule
        {
            public void SetBursts(Burst[] bursts)
            {
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public Vector3 scale
            {
                get { return _system._shapeScale; }
                set { _system._shapeScale = value; }
            }
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is ignored in this stub, while Unity keeps it on the sprite.
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public sealed class Texture2D : Texture
    {
        private readonly Color32[] _pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            _pixels = new Color32[Math.Max(0, width * height)];
        }

        /// <summary>
        /// Copies nothing here, unlike Unity, which reads pixels from the active render target into
        /// the texture, so a later EncodeToPNG shows nothing of the screen.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        // A real PNG of the texture's pixels (RGB for RGB24, RGBA otherwise).
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 p = _pixels[y * width + x];
                    raw.WriteByte(p.r);
                    raw.WriteByte(p.g);
                    raw.WriteByte(p.b);
                    if (alpha)
                    {
                        raw.WriteByte(p.a);
                    }
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(zlib);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            crc = Crc(crc, typeBytes);
            crc = Crc(crc, data);
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc ^ 0xFFFFFFFF);
            stream.Write(crcBytes, 0, 4);
        }

        private static uint Crc(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter
    }

    public class Material : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text { get { return _text; } }

        public override string ToString()
        {
            return _text;
        }
    }

    public sealed class AudioClip : Object
    {
    }

    // Keeps its clip and settings and logs playback; there is no audio device.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public void Play()
        {
            EngineLoop.Log("AudioSource.Play(" + (clip != null ? clip.name : "null") + ")");
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            EngineLoop.Log("AudioSource.PlayOneShot(" + (oneShot != null ? oneShot.name : "null") + ")");
        }

    }
}
