// A stand-in for the Unity engine, not the engine: its values, built-in components, sound and UI.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Equality here is exact for each field; Unity's == on Vector3 also counts nearly equal
    /// vectors as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z) {
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    }

    public record struct Quaternion(float x, float y, float z, float w);

    /// <summary>
    /// Compares components exactly here, while Unity's Color == allows a tiny tolerance.
    /// </summary>
    public record struct Color(float r, float g, float b, float a) {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Plane {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint) {
            normal = inNormal * (1 / MathF.Sqrt(Vector3.Dot(inNormal, inNormal)));
            distance = -Vector3.Dot(normal, inPoint);
        }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;
    }

    public static class GeometryUtility {
        // The camera looks along +z; the six planes face inward: left, right, bottom, top, near, far.
        public static Plane[] CalculateFrustumPlanes(Camera camera) {
            // Camera rotation and screen aspect are ignored, and the vertical field of view sets
            // the side planes too, unlike Unity.
            Vector3 eye = camera.transform.position;
            float slope = MathF.Tan(camera.fieldOfView * MathF.PI / 360);
            return new[] {
                new Plane(new Vector3(1, 0, slope), eye), new Plane(new Vector3(-1, 0, slope), eye),
                new Plane(new Vector3(0, 1, slope), eye), new Plane(new Vector3(0, -1, slope), eye),
                new Plane(new Vector3(0, 0, 1), eye + new Vector3(0, 0, camera.nearClipPlane)),
                new Plane(new Vector3(0, 0, -1), eye + new Vector3(0, 0, camera.farClipPlane)),
            };
        }
    }

    public class Camera : Component {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
    }

    public class Material : Object {
        public Color color = Color.white;

        public Material() {
        }

        public Material(Material source) {
            color = source.color;
        }
    }

    public class Renderer : Component {
        private Material sharedMaterial = new Material();
        private Material ownMaterial;

        // As in the engine, reading the material gives this renderer its own copy of the one it shares.
        public Material material {
            get => ownMaterial ??= sharedMaterial = new Material(sharedMaterial);
            set {
                sharedMaterial = value;
                ownMaterial = null;
            }
        }
    }

    public class Collider : Component {
        public bool isTrigger;
        internal virtual Vector3 Size => transform.localScale;
    }

    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z);
    }

    public class MeshCollider : Collider {
        public bool convex;
    }

    public class Rigidbody : Component {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public class AudioClip : Object {
        public float length;
    }

    public class AudioSource : Component {
        // The names of the clips that started playing, for the host to show.
        public static readonly List<string> started = new List<string>();
        public AudioClip clip;
        public float spatialBlend;
        private float end = -1;
        public bool isPlaying => Time.time < end;

        public void Play() {
            if (clip) {
                end = Time.time + clip.length;
                started.Add(clip.name);
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Button : MonoBehaviour {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent {
            private Action listeners;

            public void AddListener(Action call) {
                listeners += call;
            }

            // The host clicks the button.
            public void Invoke() {
                listeners?.Invoke();
            }
        }
    }

    public class Slider : MonoBehaviour {
        public float minValue;
        public float maxValue = 1;
        private float myValue;

        public float value {
            get => myValue;
            set => myValue = Math.Clamp(value, minValue, maxValue);
        }
    }
}

namespace TMPro {
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour {
        public string text;
    }
}

namespace Unity.VisualScripting {
    public static class ComponentHolderProtocol {
        public static T AddComponent<T>(this UnityEngine.Component component) where T : UnityEngine.Component, new() {
            return component.gameObject.AddComponent<T>();
        }
    }
}
