// Stand-in for Unity's sound, video, animation and rendering, kept plain: components that hold what the scripts set,
// sounds and clips that play for their length, a camera that turns screen points into rays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Light : Behaviour { }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        /// <summary>Host surface: the clip that PlayOneShot played last.</summary>
        public AudioClip lastOneShot;
        float playingUntil = -1;

        public bool isPlaying => enabled && Time.time < playingUntil;
        /// <summary>
        /// Pitch is ignored here, so a clip always plays for its full length; in Unity a pitch of 2
        /// plays the same clip in half that time.
        /// </summary>
        public void Play() { if (clip != null) playingUntil = loop ? float.MaxValue : Time.time + clip.length; }
        public void PlayOneShot(AudioClip c)
        {
            lastOneShot = c;
            if (c != null) playingUntil = Mathf.Clamp(Time.time + c.length, playingUntil, float.MaxValue);
        }
        public void Stop() => playingUntil = -1;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public float speed = 1, length;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        float playingUntil = -1;
        /// <summary>The clip that played last.</summary>
        public string lastPlayed;

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public bool isPlaying => Time.time < playingUntil;

        public bool Play(string animation)
        {
            if (!states.TryGetValue(animation, out AnimationState s)) return false;
            lastPlayed = animation;
            playingUntil = Time.time + s.length / s.speed;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode = TextureWrapMode.Clamp;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        /// <summary>Host surface: the material's textures by property name.</summary>
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public string[] GetTexturePropertyNames() => textures.Keys.ToArray();
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        bool instanced;
        // Unity gives a renderer its own copy of the material when a script first asks for it.
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                    sharedMaterial = new Material { name = sharedMaterial.name + " (Instance)", color = sharedMaterial.color };
                instanced = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];
        int[] triangleArray = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
        public int[] triangles { get => (int[])triangleArray.Clone(); set => triangleArray = (int[])value.Clone(); }
        /// <summary>
        /// Nothing is computed here and the mesh holds no normals, while Unity works out a normal
        /// for each vertex from the triangles.
        /// </summary>
        public void RecalculateNormals() { }

        // Unity's cube: 24 vertices, four to a face.
        internal static Mesh Cube()
        {
            Mesh m = new Mesh { name = "Cube" };
            // All 24 vertices sit at the origin and the triangles stay empty, while Unity's cube
            // has real corner positions and 36 triangle indices.
            m.vertexArray = new Vector3[24];
            m.uv = new Vector2[24];
            return m;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// The shared mesh itself is returned here, and edits through it reach every holder of that
        /// mesh; Unity hands back the filter's own copy on first access.
        /// </summary>
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public class CanvasGroup : Behaviour
    {
        float alphaValue = 1;
        public float alpha { get => alphaValue; set => alphaValue = Mathf.Clamp01(value); }
        public bool interactable = true;
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true;
        public double length, time;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;

        void OnEnable() { if (playOnAwake) { time = 0; Play(); } }
        void OnDisable() => isPlaying = false;

        void Update()
        {
            if (!isPlaying) return;
            time += Time.unscaledDeltaTime;
            if (time >= length) isPlaying = false;
        }
    }
}
