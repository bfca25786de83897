// A stand-in for the Unity engine, not the engine: its objects, components and scripts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object tmpObject) => tmpObject != null && !tmpObject.destroyed;

        public static void Destroy(Object tmpObject, float tmpSeconds = 0) {
            Engine.doomed.Add((tmpObject, Time.time + tmpSeconds));
        }

        /// <summary>
        /// Copies only this object's components, not its children, unlike Unity's Instantiate,
        /// which clones the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => c is not Transform)) {
                copy.components.Add(component.CopyTo(copy));
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }
    }

    public sealed class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject") {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.AwakeAll();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tmpTag) => tag == tmpTag;

        public void SetActive(bool value) {
            activeSelf = value;
            Engine.AwakeAll();
        }

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tmpTag) {
            return all.Where(g => g.activeInHierarchy && g.tag == tmpTag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tmpTag) => FindGameObjectsWithTag(tmpTag).FirstOrDefault();

        internal void Remove() {
            all.Remove(this);
            transform.SetParent(null);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tmpTag) => gameObject.CompareTag(tmpTag);

        internal Component CopyTo(GameObject tmpGameObject) {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = tmpGameObject;
            if (copy is MonoBehaviour script) {
                script.awoken = script.started = false;
            }
            return copy;
        }
    }

    public class Transform : Component, IEnumerable {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = Vector3.one;
        private readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public void SetParent(Transform tmpParent) {
            parent?.children.Remove(this);
            parent = tmpParent;
            parent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(this, routine);
        }

        // The engine calls a script's messages by name, private ones included.
        internal void Send(string message, params object[] args) {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }
}
