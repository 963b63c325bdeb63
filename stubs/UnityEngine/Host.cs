// Stand-in for the Unity engine's host loop, not the engine: Frame runs one frame of the scene in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new();
        private static HashSet<(Collider, Collider)> touching = new();

        // A fresh, empty scene.
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            Application.quitting = null;
        }

        /// <summary>
        /// Unlike Unity, no Awake, OnEnable or FixedUpdate is ever sent: each live enabled
        /// behaviour gets Start in the first frame it is seen, then come physics, Update and due
        /// coroutines.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            Physics();
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && b.started)) b.Send("Update");
            var due = routines;
            routines = new();
            foreach (var (owner, routine, wait) in due.Where(r => !r.owner.gameObject.destroyed))
            {
                if (wait > Time.deltaTime) routines.Add((owner, routine, wait - Time.deltaTime));
                else Resume(owner, routine);
            }
            objects.RemoveAll(o => o.destroyed);
            Input.down = KeyCode.None;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((owner, routine, routine.Current is WaitForSeconds w ? w.seconds : 0));
        }

        internal static List<T> Live<T>()
        {
            return objects.Where(o => o.alive).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        private static void Physics()
        {
            List<Collider> colliders = Live<Collider>();
            foreach (Rigidbody body in Live<Rigidbody>()) Fall(body, colliders);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (OnBody(a) || OnBody(b)) && Overlap(a, a.transform.position, b)) now.Add((a, b));
                }
            }
            // Unlike Unity, OnTriggerStay is never sent.
            foreach (var (a, b) in now.Except(touching)) Send("OnTriggerEnter", a, b);
            foreach (var (a, b) in touching.Except(now).Where(p => !p.Item1.gameObject.destroyed && !p.Item2.gameObject.destroyed))
            {
                Send("OnTriggerExit", a, b);
            }
            touching = now;
        }

        // Gravity, then a solid box coming down onto the top of another solid box stops there.
        private static void Fall(Rigidbody body, List<Collider> colliders)
        {
            body.velocity.y -= 9.81f * Time.deltaTime;
            Vector3 from = body.transform.position, to = from + body.velocity * Time.deltaTime;
            Collider box = body.GetComponent<Collider>();
            foreach (Collider c in colliders.Where(c => box != null && !box.isTrigger && !c.isTrigger && c != box))
            {
                float top = c.transform.position.y + c.size.y / 2, half = box.size.y / 2;
                if (from.y - half >= top - 0.001f && Overlap(box, to, c))
                {
                    to.y = top + half;
                    body.velocity.y = 0;
                }
            }
            body.transform.position = to;
        }

        private static bool Overlap(Collider a, Vector3 at, Collider b)
        {
            Vector3 d = at - b.transform.position, reach = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }

        private static bool OnBody(Component c)
        {
            return c.GetComponent<Rigidbody>() != null || c.transform.parent != null && OnBody(c.transform.parent);
        }

        private static void Send(string message, Collider a, Collider b)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>()) m.Send(message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>()) m.Send(message, a);
        }
    }
}
