// Plain stand-ins for the engine parts that do not run here (rendering, physics, animation, cameras,
// particles, screen capture): members keep the values set on them, methods that would need the engine do
// nothing visible. Physics2D casts and overlaps find nothing, as there is no physics engine; Animator
// records the state played and its parameters (no clips, so no animation events).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every sprite here holds its own 1×1 texture, so its texture size and rect are always (0,
        /// 0, 1, 1), unlike Unity, where they come from the imported image.
        /// </summary>
        public Texture2D texture { get; } = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        public bool autodestruct { get; set; }
        public void Clear()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear()
        {
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        /// <summary>An orthographic camera looking along z at the screen's aspect.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (position.y - 0.5f) * 2 * orthographicSize, p.z + position.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, unlike Unity, which reports the real window or
        /// display. ViewportToWorldPoint takes its aspect from these values: 1080 / 1920 = 0.5625.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class ScreenCapture
    {
        /// <summary>There is no renderer here: the capture is a blank texture of the screen's size.</summary>
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);

        /// <summary>
        /// This only logs the file name and writes no file, unlike Unity, which saves a PNG.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize = 1) => Debug.Log("CaptureScreenshot: " + filename);
    }

    public enum AnimatorUpdateMode
    {
        Normal,
        AnimatePhysics,
        UnscaledTime
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public AnimatorUpdateMode updateMode { get; set; }
        /// <summary>The state last played (no clips run here).</summary>
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;
        public void Play(string stateName, int layer) => currentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public struct LayerMask
    {
        static readonly string[] sLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Wall", "Target", "BulletCannon" };

        public int value;

        public static int NameToLayer(string layerName) => System.Array.IndexOf(sLayers, layerName);

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public Vector2 position { get; set; }
        public bool simulated { get; set; } = true;

        /// <summary>
        /// This sets position at once and moves no Transform, unlike Unity, which moves the body
        /// during the next physics step. Velocity likewise moves nothing here.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>No physics engine here: casts and overlaps find nothing.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) => default(RaycastHit2D);
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) => new RaycastHit2D[0];
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) => new Collider2D[0];
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool blocksRaycasts { get; set; } = true;
    }
}
