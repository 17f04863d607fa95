// A stand-in for the Unity engine: the scene and its frame, which the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        class Timer
        {
            public MonoBehaviour owner;
            public float due, repeat;
            public Action run;
        }

        /// <summary>The objects in the scene.</summary>
        public static List<GameObject> objects = new List<GameObject>();
        static List<Timer> timers = new List<Timer>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        /// <summary>Steps one frame with the given keys down and held.</summary>
        public static void Frame(params KeyCode[] keys)
        {
            Input.keys = new HashSet<KeyCode>(keys);
            StartScripts();
            Send("FixedUpdate");
            foreach (Rigidbody2D body in objects.SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            Triggers();
            Send("Update");
            foreach (Timer timer in timers.Where(t => t.due <= Time.time + 0.001f).ToArray())
            {
                if (timer.repeat > 0)
                {
                    timer.due += timer.repeat;
                }
                else
                {
                    timers.Remove(timer);
                }
                timer.run();
            }
            objects.RemoveAll(o => o.destroyAt <= Time.time + 0.001f);
            timers.RemoveAll(t => !objects.Contains(t.owner.gameObject));
            Time.time = ++frame * Time.deltaTime;
            SceneManagement.SceneManager.Load();
        }

        /// <summary>Where two boxes overlap now and did not in the last frame, one of them with a body, both sides hear of it.</summary>
        static void Triggers()
        {
            Collider2D[] colliders = Colliders().ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && a.Overlaps(b.transform.position, b.size))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Send(a.gameObject, "OnTriggerEnter2D", b);
                            Send(b.gameObject, "OnTriggerEnter2D", a);
                        }
                    }
                }
            }
            touching = now;
        }

        /// <summary>Start runs before a script's first frame: for a loaded scene, before the host's next command.</summary>
        internal static void StartScripts()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
        }

        internal static IEnumerable<Collider2D> Colliders() => objects.SelectMany(o => o.components.OfType<Collider2D>());

        static IEnumerable<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void Send(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                script.Call(message);
            }
        }

        static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToArray())
            {
                script.Call(message, argument);
            }
        }

        internal static void After(MonoBehaviour owner, float delay, float repeat, Action run)
        {
            timers.Add(new Timer { owner = owner, due = Time.time + delay, repeat = repeat, run = run });
        }

        /// <summary>Runs a coroutine to its next yield; a WaitForSeconds puts the rest off by its seconds, anything else to the next frame.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                After(owner, routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime, 0, () => Resume(owner, routine));
            }
        }

        /// <summary>A scene load: the old scene's objects go, with their invokes.</summary>
        internal static void Clear()
        {
            objects.Clear();
            timers.Clear();
            touching.Clear();
        }
    }
}
