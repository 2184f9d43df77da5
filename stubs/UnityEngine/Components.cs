/*
 * Stand-in for Unity's built-in components and assets: camera, sprites and textures (blank
 * placeholder art; EncodeToPNG hands on to StbImageWriteSharp), terrain weights, the WWW request,
 * audio (no sound data: playing prints the clip's name), 2D rigid bodies (gravity, no colliders)
 * and the phone's cameras.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                // The box is always centred on the object's position and ignores its rotation and
                // the sprite's pivot, whereas Unity's bounds follow the pivot and enclose the
                // rotated sprite.
                var size = sprite == null ? Vector3.zero : new Vector3(sprite.rect.width / sprite.pixelsPerUnit * Mathf.Abs(scale.x), sprite.rect.height / sprite.pixelsPerUnit * Mathf.Abs(scale.y));
                return new Bounds(transform.position, size);
            }
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// The pivot argument is dropped here, while Unity keeps it on the sprite and places the
        /// sprite around it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (var row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        /// <summary>
        /// Empty in this stub: Unity uploads the pixels to the GPU here, but this stub has no GPU
        /// copy, so SetPixels takes effect at once.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            // Unity's rows run bottom to top, a PNG's top to bottom.
            var data = new byte[width * height * 4];
            for (var i = 0; i < pixels.Length; i++)
            {
                Color32 c = pixels[i];
                var at = ((height - 1 - i / width) * width + i % width) * 4;
                data[at] = c.r;
                data[at + 1] = c.g;
                data[at + 2] = c.b;
                data[at + 3] = c.a;
            }
            using var png = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public class TerrainData : Object
    {
        public int alphamapResolution = 16;
        /// <summary>
        /// Fixed at two layers here unless set by hand, whereas Unity's count comes from the
        /// terrain's layers.
        /// </summary>
        public int alphamapLayers = 2;
        float[,,] weights;

        public int alphamapWidth => alphamapResolution;
        public int alphamapHeight => alphamapResolution;

        // A new terrain is painted all over with its first layer.
        float[,,] Weights()
        {
            if (weights != null) return weights;
            weights = new float[alphamapResolution, alphamapResolution, alphamapLayers];
            for (var x = 0; x < alphamapResolution; x++)
                for (var y = 0; y < alphamapResolution; y++) weights[x, y, 0] = 1;
            return weights;
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var map = new float[width, height, alphamapLayers];
            for (var i = 0; i < width; i++)
                for (var j = 0; j < height; j++)
                    for (var l = 0; l < alphamapLayers; l++) map[i, j, l] = Weights()[x + i, y + j, l];
            return map;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (var i = 0; i < map.GetLength(0); i++)
                for (var j = 0; j < map.GetLength(1); j++)
                    for (var l = 0; l < alphamapLayers; l++) Weights()[x + i, y + j, l] = map[i, j, l];
        }
    }

    /// <summary>A real HTTP GET; a coroutine that yields it waits until it is done.</summary>
    public class WWW
    {
        /// <summary>Set by the host or a test: the proxy the phone's requests go through, e.g. one on this machine.</summary>
        public static IWebProxy proxy;
        readonly Task request;
        public string error { get; private set; }
        public bool isDone => request.IsCompleted;

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                try
                {
                    using var client = new HttpClient(new HttpClientHandler { Proxy = proxy, UseProxy = proxy != null }) { Timeout = TimeSpan.FromSeconds(10) };
                    using var response = await client.GetAsync(url);
                    // Only the outcome is kept and the response body is thrown away, unlike
                    // Unity's WWW, which keeps the downloaded text and bytes.
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// The channels and stream arguments are ignored and the clip holds no samples; only its
        /// name and its length in seconds are kept.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Nothing in this stub reads this flag, so a clip never starts by itself, unlike Unity,
        /// which plays it when the source wakes.
        /// </summary>
        public bool playOnAwake = true;
        public bool loop;
        public bool mute;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);
        public float time { get => playing ? Time.time - startedAt : 0; set => startedAt = Time.time - value; }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            Played(clip);
        }

        public void Stop() => playing = false;
        /// <summary>
        /// Same as Stop in this stub: the position is lost, and a later Play starts from zero,
        /// unlike Unity, where Play after Pause resumes.
        /// </summary>
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip oneShot) => Played(oneShot);

        void Played(AudioClip c)
        {
            if (c != null) Engine.Print("sound: " + c.name + (mute ? " (muted)" : ""));
        }
    }

    /// <summary>A body of unit mass under gravity; no colliders, so a piece simply falls.</summary>
    public class Rigidbody2D : Component
    {
        public static readonly Vector2 gravity = new Vector2(0, -9.81f);
        public float gravityScale = 1;
        public Vector2 velocity;
        Vector2 force;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f;
            else force += f;
        }

        internal void Simulate(float dt)
        {
            velocity += (gravity * gravityScale + force) * dt;
            force = new Vector2(0, 0);
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public struct WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
    }

    /// <summary>The phone's cameras: a back and a front one, delivering 1280x720 frames.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices =
        {
            new WebCamDevice { name = "Back Camera", isFrontFacing = false },
            new WebCamDevice { name = "Front Camera", isFrontFacing = true }
        };

        readonly WebCamDevice device;
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => device.isFrontFacing ? 270 : 90;
        public bool videoVerticallyMirrored => device.isFrontFacing;

        public WebCamTexture() : this(devices[0].name) { }

        public WebCamTexture(string deviceName)
        {
            device = devices.First(d => d.name == deviceName);
            name = deviceName;
            // Set at once in this stub, while Unity reports a small placeholder size until the
            // camera delivers its first frame.
            width = 1280;
            height = 720;
        }

        public void Play()
        {
            isPlaying = true;
            Engine.Print("camera: " + name + " on");
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Print("camera: " + name + " off");
        }
    }
}
