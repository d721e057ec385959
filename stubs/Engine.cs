// Stand-in for the engine's player loop: the start's handle to play a frame and to empty the scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public IEnumerator body;
            public float wait;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();

        internal static List<T> active<T>() => objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToList();

        // Calls a script's message, private or public, as the engine finds it by name.
        internal static void send(Component c, string message) =>
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);

        // Runs the routine up to its next yield; a WaitForSeconds holds it for that much game time.
        static void step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext())
                return;
            r.wait = (r.body.Current as WaitForSeconds)?.seconds ?? 0f;
            routines.Add(r);
        }

        internal static void startCoroutine(IEnumerator body) => step(new Routine { body = body });

        /// <summary>
        /// Plays one frame of the given length: pending Starts, then Updates, coroutines, tweens
        /// and particles.
        /// </summary>
        public static void Frame(float seconds)
        {
            List<Routine> waiting = routines.ToList();
            List<MonoBehaviour> behaviours = active<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started).ToList())
            {
                b.started = true;
                send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours)
                if (b && b.gameObject.activeSelf)
                    send(b, "Update");
            foreach (Routine r in waiting)
                if ((r.wait -= seconds) <= 0f)
                    step(r);
            DG.Tweening.Tweener.stepAll(seconds);
            foreach (ParticleSystem p in active<ParticleSystem>())
                p.step(seconds);
            Input.clicked = false;
        }

        /// <summary>
        /// Destroys every object and drops the running coroutines and tweens.
        /// </summary>
        public static void Clear()
        {
            objects.ToList().ForEach(Object.Destroy);
            routines.Clear();
            DG.Tweening.Tweener.all.Clear();
        }
    }
}
