// Stand-in for the Unity engine (UnityEngine): the player loop, coroutines and scene loads. Not
// Unity's code; Host is host side, not Unity API.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Host side, not Unity API: holds the scene's objects and runs them as the engine would, one
    /// frame step at a time, and builds the scene that a load asks for.
    /// </summary>
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double resumeAt;
            public int frame;
        }

        const double FixedStep = 0.02, Epsilon = 1e-9;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static double time, physicsTime;
        static int frame;

        /// <summary>Builds the scene of the given build index after a load has cleared the last one.</summary>
        public static System.Action<int> BuildScene;

        public static void Load(int scene)
        {
            objects.Clear();
            routines.Clear();
            physicsTime = 0;
            Application.levelToLoad = -1;
            Application.loadedLevel = scene;
            BuildScene?.Invoke(scene);
        }

        /// <summary>
        /// One frame of the given real seconds: pending Starts, FixedUpdate once per 0.02 s of scaled
        /// time, Update, coroutines, then a scene load that the frame asked for.
        /// </summary>
        public static void Step(double seconds)
        {
            frame++;
            time += seconds * Time.timeScale;
            physicsTime += seconds * Time.timeScale;
            Each(script =>
            {
                if (!script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
            });
            for (; physicsTime >= FixedStep - Epsilon; physicsTime -= FixedStep)
            {
                Each(script => script.Call("FixedUpdate"));
            }
            Each(script => script.Call("Update"));
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && Ready(routine))
                {
                    Advance(routine);
                }
            }
            Input.keysDown.Clear();
            if (Application.levelToLoad >= 0)
            {
                Load(Application.levelToLoad);
            }
        }

        static void Each(System.Action<MonoBehaviour> call)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour script && script.live && script.enabled)
                    {
                        call(script);
                    }
                }
            }
        }

        /// <summary>Awake and OnEnable for the scripts that have become active in the hierarchy.</summary>
        internal static void Wake(GameObject gameObject)
        {
            bool active = gameObject.activeInHierarchy;
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour script && script.live != active)
                {
                    script.live = active;
                    if (active && !script.awoken)
                    {
                        script.awoken = true;
                        script.Call("Awake");
                    }
                    if (active && script.enabled)
                    {
                        script.Call("OnEnable");
                    }
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            routine.frame = frame;
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current;
            if (routine.wait is WaitForSeconds wait)
            {
                routine.resumeAt = time + wait.seconds;
            }
        }

        static bool Ready(Routine routine)
        {
            if (routine.wait is WaitForSeconds)
            {
                return time >= routine.resumeAt - Epsilon;
            }
            return !(routine.wait is WaitUntil until) || until.predicate();
        }
    }
}
