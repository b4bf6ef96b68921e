// Stand-in for the Unity engine's audio, video, animation, camera, rendering and physics components (not the engine): only what the project's scripts use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>
        /// Both channels and stream are ignored, and the clip holds no samples; length is
        /// lengthSamples / frequency, so 44100 samples at 22050 Hz give 2 seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Playback never moves time in this stub, unlike Unity, where time follows the playing
        /// clip.
        /// </summary>
        public float time;
        public bool isPlaying { get; private set; }
        // Without a clip nothing plays.
        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;
        public void Stop() { isPlaying = false; time = 0; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// This list is not Unity API. Each trigger name is appended, duplicates included, and is
        /// never consumed, whereas Unity resets a trigger once a transition uses it.
        /// </summary>
        public List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (var go in World.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.components)
                            if (c is Camera cam) return cam;
                return null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        /// <summary>
        /// This is not a projection: rotation and fieldOfView are ignored. With 1280x720, the point
        /// (640, 360, 10) gives the camera position plus (0, 0, 10).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x / Screen.width - 0.5f, p.y / Screen.height - 0.5f, p.z);
    }

    public class Shader : Object
    {
        internal static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader;
        public int renderQueue = -1;
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var v) ? v : 0f;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        // The floats set on the material, as name=value (for the host's show command; not the engine's API).
        public IEnumerable<string> FloatsSet
        {
            get { lock (Shader.ids) return Shader.ids.Where(p => floats.ContainsKey(p.Value)).Select(p => p.Key + "=" + floats[p.Value]).ToList(); }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material material
        {
            // The shared material itself is returned and is created only when null, unlike Unity,
            // which gives each renderer its own copy.
            get => sharedMaterial ??= new Material(Shader.Find("Standard"));
            set => sharedMaterial = value;
        }
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
        public bool allowOcclusionWhenDynamic = true;
        public int sortingOrder;
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;
        public LineAlignment alignment;

        // Growing adds zero points at the end; shrinking cuts the end off.
        public int positionCount
        {
            get => positions.Count;
            set
            {
                if (value < positions.Count) positions.RemoveRange(value, positions.Count - value);
                while (positions.Count < value) positions.Add(Vector3.zero);
            }
        }
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        // No integration: only the angular velocity changes (mass and inertia taken as 1).
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            var t = transform.rotation * torque;
            angularVelocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? t * Time.deltaTime : t;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url = "";
        /// <summary>
        /// Playback never moves time in this stub.
        /// </summary>
        public double time;
        public double length;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() { isPlaying = false; time = 0; }
    }
}
