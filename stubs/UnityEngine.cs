// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/ and the
// start call, doing the work the game's code relies on. Engine is the stand-in's own player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>The first component of type T on an active object of the loaded scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                if (!gameObject.activeSelf)
                {
                    continue;
                }
                T found = gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        bool active = true;
        List<Component> components = new List<Component>();

        /// <summary>A new object joins the scene that is being built or played.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Object
        {
            List<T> found = GetComponents<T>();
            return found.Count > 0 ? found[0] : null;
        }

        public List<T> GetComponents<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wake_time;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine at once up to its first yield; Engine resumes it later.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            if (Engine.Step(coroutine))
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The stand-in's player loop: builds a scene, calls Start, and resumes coroutines as scaled
    /// game time passes.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Scaled game time since the program started.</summary>
        internal static float time;

        internal static string scene_name;

        /// <summary>Builds the named scene; the start sets it, as the build settings would.</summary>
        static Action<string> Build_Scene;

        /// <summary>A program start: time runs from zero, unpaused, and the scene is loaded.</summary>
        public static void Boot(string scene, Action<string> build_scene)
        {
            time = 0;
            Time.timeScale = 1;
            Build_Scene = build_scene;
            Load(scene);
        }

        /// <summary>Ends the current scene with its coroutines, builds the named one and starts it.</summary>
        internal static void Load(string scene)
        {
            objects.Clear();
            coroutines.Clear();
            scene_name = scene;
            Build_Scene(scene);
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    MethodInfo start = behaviour.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                    start?.Invoke(behaviour, null);
                }
            }
        }

        /// <summary>Lets game time run on until no coroutine is waiting or time is paused.</summary>
        public static void Run()
        {
            while (coroutines.Count > 0 && Time.timeScale > 0)
            {
                Coroutine next = coroutines[0];
                foreach (Coroutine coroutine in coroutines)
                {
                    if (coroutine.wake_time < next.wake_time)
                    {
                        next = coroutine;
                    }
                }
                time = Math.Max(time, next.wake_time);
                coroutines.Remove(next);
                if (Step(next))
                {
                    coroutines.Add(next);
                }
            }
        }

        /// <summary>Resumes a coroutine up to its next yield; false when it has ended.</summary>
        internal static bool Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                return false;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.wake_time = time + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public static class Time
    {
        /// <summary>0 pauses game time: no WaitForSeconds finishes until it is set back.</summary>
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float value => (float)random.NextDouble();

        /// <summary>From min up to max, max left out; min when the range is empty.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>The folder for saved data; GAME_DATA_PATH points it elsewhere.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GAME_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game_Controller");
    }

    public class Sprite : Object
    {
    }

    /// <summary>Plays on the console in place of a speaker.</summary>
    public class AudioSource : Component
    {
        public float volume = 1;

        public void Play()
        {
            Console.WriteLine("Sound " + name + " played at volume " + volume);
        }
    }
}

namespace UnityEngine.Rendering
{
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.scene_name };
        }

        public static void LoadScene(string sceneName)
        {
            Engine.Load(sceneName);
        }
    }
}
