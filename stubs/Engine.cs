// A stand-in for the Unity engine, not the engine: the frame loop that the host drives, scenes,
// time, input, the application and resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Engine {
        internal static List<(Object target, float at)> doomed = new List<(Object, float)>();
        private static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static bool loading;

        public static void Frame() {
            if (SceneManager.next >= 0) {
                LoadScene();
            }
            Input.up = Input.next;
            Input.next = null;
            for (var fresh = Scripts(s => !s.started); fresh.Count > 0; fresh = Scripts(s => !s.started)) {
                foreach (var script in fresh) {
                    script.started = true;
                    script.Send("Start");
                }
            }
            Physics();
            foreach (var script in Scripts(s => s.started)) {
                script.Send("Update");
            }
            foreach (var routine in routines.Where(r => r.at <= Time.time).ToList()) {
                routines.Remove(routine);
                // Only a destroyed owner stops its coroutine here; Unity also stops coroutines
                // when their object is deactivated.
                if (!routine.owner.gameObject.destroyed) {
                    Resume(routine.owner, routine.routine);
                }
            }
            foreach (var item in doomed.Where(d => d.at <= Time.time).ToList()) {
                doomed.Remove(item);
                item.target.destroyed = true;
                (item.target as GameObject)?.Remove();
            }
            Time.time += Time.deltaTime;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) {
                float seconds = routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2;
                routines.Add((owner, routine, Time.time + seconds));
            }
        }

        internal static void AwakeAll() {
            if (!loading) {
                foreach (var script in Scripts(s => !s.awoken)) {
                    script.awoken = true;
                    script.Send("Awake");
                }
            }
        }

        private static List<MonoBehaviour> Scripts(Func<MonoBehaviour, bool> filter) {
            return Active<MonoBehaviour>().Where(filter).ToList();
        }

        private static List<T> Active<T>() {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        private static void LoadScene() {
            GameObject.all.ForEach(g => g.destroyed = true);
            GameObject.all.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            SceneManager.active = SceneManager.next;
            SceneManager.next = -1;
            loading = true;
            SceneManager.buildSettings[SceneManager.active]();
            loading = false;
            AwakeAll();
        }

        private static void Physics() {
            foreach (var body in Active<Rigidbody>().Where(b => !b.isKinematic && b.useGravity)) {
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var colliders = Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    var pair = (colliders[i], colliders[j]);
                    if (Overlap(colliders[i], colliders[j]) && now.Add(pair) && !touching.Contains(pair)) {
                        Tell(pair, "OnTriggerEnter");
                    }
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.gameObject && p.Item2.gameObject)) {
                Tell(pair, "OnTriggerExit");
            }
            touching = now;
        }

        /// <summary>
        /// Boxes are axis-aligned from position and size, ignoring rotation, and no Rigidbody is
        /// needed; Unity sends trigger messages only when one of the two has a Rigidbody.
        /// </summary>
        private static bool Overlap(Collider a, Collider b) {
            Vector3 distance = a.transform.position - b.transform.position;
            Vector3 reach = (a.Size + b.Size) * 0.5f;
            return a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger)
                && Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }

        private static void Tell((Collider a, Collider b) pair, string message) {
            foreach (var script in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) {
                script.Send(message, pair.b);
            }
            foreach (var script in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) {
                script.Send(message, pair.a);
            }
        }
    }

    public static class Time {
        public static float time;
        /// <summary>
        /// Writable here, and the host sets it; in Unity, deltaTime is read-only and measured each
        /// frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public enum KeyCode { Escape }

    public static class Input {
        public static bool touchSupported;
        public static bool mousePresent = true;
        internal static KeyCode? next, up;

        // The host releases a key; scripts see it in the next frame.
        public static void ReleaseKey(KeyCode key) {
            next = key;
        }

        public static bool GetKeyUp(KeyCode key) => up == key;
    }

    public static class Application {
        public static bool quitRequested;
        private static string dataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "coin-game");

        public static string persistentDataPath {
            get => Directory.CreateDirectory(dataPath).FullName;
            // A setter exists here, unlike Unity, where this property is read-only.
            set => dataPath = value;
        }

        /// <summary>
        /// Only raises the flag that the host's read loop checks; Unity's Quit ends the player.
        /// </summary>
        public static void Quit() {
            quitRequested = true;
        }
    }

    public static class Cursor {
        public static bool visible = true;
    }

    public static class Random {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// Never returns max, unlike Unity's float Range, which includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Resources {
        // A clip is a WAV file under Resources/ in the build output; its length comes from the header.
        public static Object Load(string path) {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(file)) {
                return null;
            }
            byte[] bytes = File.ReadAllBytes(file);
            return new AudioClip { name = Path.GetFileName(path), length = BitConverter.ToInt32(bytes, 40) / (float)BitConverter.ToInt32(bytes, 28) };
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
    }

    public static class SceneManager {
        public static List<Action> buildSettings = new List<Action>();
        internal static int active, next = -1;
        public static int sceneCountInBuildSettings => buildSettings.Count;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex) {
            next = sceneBuildIndex;
        }
    }
}
