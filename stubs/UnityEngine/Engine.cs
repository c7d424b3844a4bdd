// Stand-in for Unity's player loop, scene loading, Input, PlayerPrefs, Debug and Application: the
// frames that the example runs, with Awake, Start, Update, coroutines, async continuations and
// the Rigidbody2D moves of each frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // The build scenes, by index: each builds its objects when the scene loads.
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static bool Quit;

        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static int activeScene;
        internal static int? sceneToLoad;
        internal static (AsyncOperation operation, int index)? asyncLoad;

        private static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        private static readonly FrameContext context = new FrameContext();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrame;

        // Runs frames in real time for the given milliseconds, at least one.
        public static void Run(int milliseconds)
        {
            long end = clock.ElapsedMilliseconds + milliseconds;
            do
            {
                Frame();
                Thread.Sleep(15);
            }
            while (clock.ElapsedMilliseconds < end && !Quit);
        }

        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            float deltaTime = (float)(clock.Elapsed.TotalSeconds - lastFrame);
            lastFrame += deltaTime;
            Input.NextFrame();
            context.RunPosted();

            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours())
            {
                Call(behaviour, "Update");
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (!Step(coroutine.owner, coroutine.routine))
                {
                    coroutines.Remove(coroutine);
                }
            }
            // Bodies move here only by velocity times the frame's time, with no gravity, no
            // collisions and no trigger or collision messages, unlike Unity's 2D physics, which
            // steps on a fixed timestep; the example sends those messages itself.
            foreach (var body in Objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody2D>()))
            {
                if (body != null && !body.isKinematic)
                {
                    body.transform.position += (Vector3)(body.velocity * deltaTime);
                }
            }

            foreach (var obj in destroyQueue.Distinct().ToList())
            {
                Remove(obj);
                Debug.Log($"{obj.name} destroyed");
            }
            destroyQueue.Clear();
            if (asyncLoad is var (operation, index) && operation.allowSceneActivation)
            {
                asyncLoad = null;
                SceneManager.LoadScene(index);
                operation.progress = 1;
                operation.isDone = true;
            }
            if (sceneToLoad is int scene)
            {
                sceneToLoad = null;
                Load(scene);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        // All of the scene's objects are made before Awake runs on any of them.
        private static void Load(int index)
        {
            foreach (var obj in Objects.ToList())
            {
                Remove(obj);
            }
            coroutines.Clear();
            activeScene = index;
            Debug.Log($"Scene {index} {Scenes[index].name} loaded");
            Scenes[index].build();
            foreach (var obj in Objects.ToList())
            {
                Awake(obj);
            }
        }

        private static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            Objects.Remove(obj);
        }

        internal static void Awake(GameObject obj)
        {
            foreach (var behaviour in obj.GetComponents<MonoBehaviour>())
            {
                Call(behaviour, "Awake");
            }
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, object value = null)
        {
            var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                Try(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value }));
            }
        }

        // Unity runs a coroutine up to its first yield at once.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(owner, routine))
            {
                coroutines.Add((owner, routine));
            }
        }

        // A yielded AsyncOperation waits until it is done; anything else waits a frame.
        private static bool Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner == null)
            {
                return false;
            }
            // A WaitForSeconds or a null yield therefore both resume in the next frame here,
            // whereas Unity holds WaitForSeconds for its duration.
            if (routine.Current is AsyncOperation operation && !operation.isDone)
            {
                return true;
            }
            bool going = false;
            Try(() => going = routine.MoveNext());
            return going;
        }

        // An exception in a script is logged and the frames go on.
        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError($"{error.GetType().Name}: {error.Message}");
            }
        }

        // Runs the continuations that async code posts, inside the frames, as Unity's context does.
        private class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => posted.Enqueue((callback, state));

            public void RunPosted()
            {
                for (int count = posted.Count; count > 0 && posted.TryDequeue(out var post); count--)
                {
                    Try(() => post.callback(post.state));
                }
            }
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// This stub has only three keys; Unity's KeyCode covers the whole keyboard, mouse and
        /// joysticks.
        /// </summary>
        E, F, Escape
    }

    public static class Input
    {
        private static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        // A pressed key is down in the next frame and up in the one after.
        public static void Press(KeyCode key) => pressed.Add(key);

        internal static void NextFrame()
        {
            up = down;
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application quit");
            // This stub only sets the flag that ends the example's loop; Unity's Application.Quit
            // closes the player.
            Engine.Quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");
        public static void LogError(object message) => Console.Error.WriteLine($"Error: {message}");
    }

    // Typed as in Unity: a key is read back only by the getter of the type it was stored with.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for one run here; Unity's PlayerPrefs are saved on the device
        /// between runs.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void DeleteAll() => values.Clear();

        private static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // Loads from the example's build list; the swap happens at the end of the frame.
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

        public static void LoadScene(string sceneName) => Load(Engine.Scenes.FindIndex(s => s.name == sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Load(sceneBuildIndex, sceneBuildIndex.ToString());

        private static void Load(int sceneBuildIndex, string scene)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.Scenes.Count)
            {
                Debug.LogError($"Scene {scene} is not in the build");
                return;
            }
            Engine.sceneToLoad = sceneBuildIndex;
        }

        // Ready at 0.9 at once; the scene loads once allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // Progress stays at 0.9 until the frame that activates the scene, then jumps to 1;
            // Unity raises it gradually while loading in the background.
            var operation = new AsyncOperation { progress = 0.9f };
            Engine.asyncLoad = (operation, sceneBuildIndex);
            return operation;
        }
    }
}
