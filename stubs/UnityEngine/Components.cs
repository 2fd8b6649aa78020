// Stand-in for the Unity engine's other components and services (UnityEngine): not Unity's code,
// written from how the game's scripts call it. Nothing is drawn or heard: each part keeps the values
// the scripts give it, for the scripts and a host to read.
using System.Buffers.Binary;
using System.IO.Compression;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetTrigger(string name) => parameters[name] = 1;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out float v) ? v : 0;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1, dopplerLevel = 1;
        public List<AudioClip> played { get; } = new List<AudioClip>();
        public bool isPlaying => false;
        // Host: hears each clip as it is played.
        public static event Action<AudioSource, AudioClip> Playing;

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Playing?.Invoke(this, clip);
        }

        // Plays on a new object at the point, which nothing keeps once the clip is heard.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            go.AddComponent<AudioSource>().PlayOneShot(clip);
            Destroy(go);
        }
    }

    public class AudioListener : Behaviour { }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class Shader : Object { }

    public class ScriptableObject : Object { }

    public class HideInInspectorAttribute : Attribute { }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class Mesh : Object
    {
        Color[] vertexColors = new Color[0];

        public Color[] colors { get => (Color[])vertexColors.Clone(); set => vertexColors = (Color[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        Mesh own;

        // The first read makes this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (own == null && sharedMesh != null) sharedMesh = own = new Mesh { name = sharedMesh.name + " Instance", colors = sharedMesh.colors };
                return own;
            }
            set { sharedMesh = value; own = null; }
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { name = source.name; color = source.color; shader = source.shader; }
    }

    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        Material[] own;

        public Material[] materials => own ??= sharedMaterials.Select(m => new Material(m)).ToArray();
    }

    public enum KeyCode { P }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> down = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        // Host: what is held from the next frame on; a button or key not held before is down for one frame.
        public static void Set(IDictionary<string, float> axisValues, IEnumerable<string> buttons)
        {
            axes = new Dictionary<string, float>(axisValues);
            down = buttons.Where(b => !held.Contains(b)).ToHashSet();
            held = buttons.ToHashSet();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        // There is no renderer: the screenshot is a blank PNG of the screen's size times superSize.
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int w = Screen.width * superSize, h = Screen.height * superSize;
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[(w + 7) / 8 + 1];
                for (int y = 0; y < h; y++) z.Write(row);
            }
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, w);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), h);
            header[8] = 1;
            using FileStream file = File.Create(filename);
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(file, "IHDR", header);
            Chunk(file, "IDAT", pixels.ToArray());
            Chunk(file, "IEND", new byte[0]);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray(), word = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
            s.Write(word);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0u - (crc & 1)));
            }
            BinaryPrimitives.WriteUInt32BigEndian(word, ~crc);
            s.Write(word);
        }
    }
}
