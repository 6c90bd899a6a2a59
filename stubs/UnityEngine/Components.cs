// Stand-in for the Unity engine's built-in components and assets (UnityEngine): camera, sprites, canvas group and
// 2D circle physics. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;

        /// <summary>Screen pixels: the camera's centre is the middle of the screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // This treats the camera as orthographic and unrotated, with pixels per unit taken
            // from the screen height over the visible height: a 600-pixel screen with size 5 gives
            // 60. Unity uses the camera's full projection and rotation.
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            var offset = position - transform.position;
            return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, offset.z);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    /// <summary>A blank image: art is a placeholder.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }

        public byte[] bytes { get; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public static class Physics2D
    {
        private static readonly HashSet<int> ignoredLayers = new HashSet<int>();
        private static readonly HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

        private static int pair(int layer1, int layer2) { return Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = pair(layer1, layer2);
            if (ignore)
                ignoredLayers.Add(key);
            else
                ignoredLayers.Remove(key);
        }

        /// <summary>Moves the bodies, then sends OnCollisionEnter2D to both sides of each contact that begins.</summary>
        internal static void Step(List<GameObject> live)
        {
            foreach (var body in live.Select(t => t.GetComponent<Rigidbody2D>()).Where(t => t != null))
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            var colliders = live.Select(t => t.GetComponent<CircleCollider2D>()).Where(t => t != null && t.enabled).ToList();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    // Only circles are tested, and overlapping bodies pass through each other.
                    // Unity also pushes them apart and sends OnCollisionStay2D and
                    // OnCollisionExit2D, which this stub never sends.
                    if (!ignoredLayers.Contains(pair(a.gameObject.layer, b.gameObject.layer)) && ((Vector2)(a.transform.position - b.transform.position)).magnitude < radius(a) + radius(b))
                        now.Add(Tuple.Create<Collider2D, Collider2D>(a, b));
                }
            var begun = now.Where(t => !contacts.Contains(t)).ToList();
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var contact in begun)
            {
                send(contact.Item1, contact.Item2);
                send(contact.Item2, contact.Item1);
            }
        }

        private static float radius(CircleCollider2D collider)
        {
            var scale = collider.transform.lossyScale;
            return collider.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }

        private static void send(Collider2D to, Collider2D other)
        {
            foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Host.Send(behaviour, "OnCollisionEnter2D", new Collision2D(other.gameObject));
        }
    }
}
