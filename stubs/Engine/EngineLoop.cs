// Stand-in for the Unity engine's player loop: life-cycle messages, frames, coroutines, 2D contacts,
// animation events, destruction, cloning and scene loading. The start program drives it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(Object target, float due)> _destroys = new List<(Object, float)>();
        static readonly HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static bool _loading;
        static int _mainThread = Thread.CurrentThread.ManagedThreadId;
        static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();

        internal static bool OnMainThread => Thread.CurrentThread.ManagedThreadId == _mainThread;

        // Runs the action on the main thread at the start of the next frame.
        internal static void Post(Action action) => _posted.Enqueue(action);

        public static bool HasQuit { get; internal set; }

        // Every live object, roots first, each followed by its children.
        public static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (g.destroyed) continue;
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].gameObject);
            }
        }

        // Destroys every object, kept ones too, and starts time again: a fresh process.
        public static void Reset()
        {
            foreach (var g in roots.ToList()) DestroyNow(g);
            roots.Clear();
            _coroutines.Clear();
            _destroys.Clear();
            _contacts.Clear();
            SceneManager.pending = null;
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.keyDown = KeyCode.None;
            HasQuit = false;
            _mainThread = Thread.CurrentThread.ManagedThreadId;
            while (_posted.TryDequeue(out _)) { }
        }

        public static void PressKey(KeyCode key) => Input.keyDown = key;

        // Presses the button on the object named so, if it is shown and enabled.
        public static bool Click(string name)
        {
            var button = AllObjects().Where(g => g.name == name && g.activeInHierarchy)
                .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
            if (button == null) return false;
            if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = button.gameObject;
            Guard(() => button.onClick.Invoke(), button);
            return true;
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            while (_posted.TryDequeue(out var posted)) Guard(posted, null);
            foreach (var mb in LiveBehaviours().OfType<MonoBehaviour>().Where(m => !m.started).ToList())
            {
                if (!mb.live) continue;
                mb.started = true;
                var method = Find(mb.GetType(), "Start");
                if (method == null) continue;
                var result = Invoke(mb, method, null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            Physics();
            Send("Update");
            foreach (var c in _coroutines.ToList())
                if (!c.done && c.resumeFrame <= Time.frameCount && c.resumeTime <= Time.time) Step(c);
            _coroutines.RemoveAll(c => c.done);
            Send("LateUpdate");
            foreach (var b in LiveBehaviours().ToList())
            {
                if (b is Animator a && a.live) a.Advance(Time.deltaTime);
                if (b is AudioSource s) s.Advance(Time.frameStep);
            }
            foreach (var d in _destroys.ToList())
            {
                if (d.due > Time.time) continue;
                _destroys.Remove(d);
                DestroyNow(d.target);
            }
            Input.keyDown = KeyCode.None;
            if (SceneManager.pending is int index) LoadScene(index);
        }

        static void LoadScene(int index)
        {
            SceneManager.pending = null;
            foreach (var g in roots.Where(r => !r.keepOnLoad).ToList()) DestroyNow(g);
            var before = new HashSet<GameObject>(roots);
            _loading = true;
            try { SceneManager.scenes[index](); }
            finally { _loading = false; }
            foreach (var g in roots.Where(r => !before.Contains(r)).ToList()) Refresh(g);
        }

        static IEnumerable<Behaviour> LiveBehaviours() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.live);

        static void Send(string message)
        {
            foreach (var mb in LiveBehaviours().OfType<MonoBehaviour>().ToList())
                if (mb.live && mb.started) Call(mb, message);
        }

        // Brings the components of the object (and of its children) in line with whether they are
        // active: Awake once, then OnEnable / OnDisable as they come and go.
        internal static void Refresh(GameObject g, bool subtree = true)
        {
            if (_loading || g.destroyed) return;
            bool active = g.activeInHierarchy;
            foreach (var c in g.components.ToList())
            {
                if (c.destroyed || !(c is Behaviour b)) continue;
                if (active && b is MonoBehaviour mb && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                    if (g.destroyed || !g.activeInHierarchy) return;
                }
                bool shouldLive = g.activeInHierarchy && b.enabled && !b.destroyed;
                if (shouldLive && !b.live) { b.live = true; Guard(b.BecameLive, b); }
                else if (!shouldLive && b.live) { b.live = false; Guard(b.BecameDead, b); }
                if (!g.activeInHierarchy && b is MonoBehaviour stopped) StopAll(stopped);
            }
            if (subtree)
                foreach (var child in g.transform.children.ToList()) Refresh(child.gameObject);
        }

        static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in _coroutines) if (c.owner == (object)mb) c.done = true;
        }

        // Calls the named message on the behaviour, public or private, as the engine finds it by name.
        internal static object Call(MonoBehaviour mb, string name, object argument = null)
        {
            var method = Find(mb.GetType(), name);
            if (method == null) return null;
            var args = method.GetParameters().Length == 0 ? null : new[] { argument };
            return Invoke(mb, method, args);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return _methods[(type, name)] = found;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            object result = null;
            Guard(() => result = method.Invoke(mb, args), mb);
            return result;
        }

        // As in the engine, an exception in a script is logged and the game goes on.
        static void Guard(Action action, Object context)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine($"exception: {e.GetType().Name}: {e.Message} ({context?.name})");
                if (Environment.GetEnvironmentVariable("ENGINE_TRACE") == "1") Console.WriteLine(e.StackTrace);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine($"error: coroutine not started, {owner.name} is inactive");
                c.done = true;
                return c;
            }
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext(), c.owner);
            if (!more) { c.done = true; return; }
            c.resumeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, such as another coroutine or a wait for
            // end of frame, resumes one frame later here. Unity waits for what was yielded.
            c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (Object.Alive(target)) _destroys.Add((target, Time.time + delay));
        }

        static void DestroyNow(Object target)
        {
            if (!Object.Alive(target)) return;
            if (target is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToList()) DestroyComponent(c);
                g.destroyed = true;
                if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
                else roots.Remove(g);
            }
            else if (target is Transform t) DestroyNow(t.gameObject);
            else if (target is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else target.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.live) { b.live = false; Guard(b.BecameDead, b); }
            if (c is MonoBehaviour mb)
            {
                StopAll(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // Each frame: bodies move, then every pair of colliders that starts to touch gets its
        // message (trigger or collision) on both sides.
        static void Physics()
        {
            // Unity steps 2D physics in fixed time steps. This stub moves bodies once per frame by
            // the frame's deltaTime, never pushes overlapping bodies apart, and sends only the
            // enter messages. Unity also sends stay and exit messages.
            float dt = Time.deltaTime;
            var active = AllObjects().Where(o => o.activeInHierarchy).ToList();
            foreach (var g in active)
            {
                var body = g.GetComponent<Rigidbody2D>();
                // Only FreezeAll stops a body in this stub. Partial constraints, mass, drag and
                // body type are ignored, while Unity honours each of them.
                if (body == null || body.constraints == RigidbodyConstraints2D.FreezeAll) continue;
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * dt);
                g.transform.position += (Vector3)(body.velocity * dt);
            }
            var colliders = active.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled)
                .Select(c => (collider: c, body: c.attachedRigidbody)).ToList();
            var touching = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, ra) = colliders[i];
                    var (b, rb) = colliders[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !Overlap(a, b)) continue;
                    touching.Add(a.id < b.id ? (a, b) : (b, a));
                }
            var started = touching.Where(p => !_contacts.Contains(p)).ToList();
            _contacts.Clear();
            _contacts.UnionWith(touching);
            foreach (var (a, b) in started)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Contact(a, b, trigger);
                Contact(b, a, trigger);
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            Vector2 sa = a.worldSize, sb = b.worldSize;
            // Boxes are compared axis-aligned from transform position and worldSize, so rotation
            // is ignored, whereas Unity's colliders rotate with their transform. Boxes that only
            // share an edge do not touch: centres 1 apart with widths 1 and 1 give 2 < 2, which is
            // false.
            return Math.Abs(pa.x - pb.x) * 2 < sa.x + sb.x && Math.Abs(pa.y - pb.y) * 2 < sa.y + sb.y;
        }

        static void Contact(Collider2D self, Collider2D other, bool trigger)
        {
            if (!Object.Alive(self)) return;
            object argument = trigger ? (object)other : new Collision2D { gameObject = other.gameObject };
            var name = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(mb, name, argument);
        }

        // Copies the object's whole hierarchy: a component of the same type for each, with its saved
        // fields; references inside the original point at their copies.
        internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (!Object.Alive(source)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var wasLoading = _loading;
            _loading = true;
            var copy = CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            _loading = wasLoading;
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            Refresh(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (!source.activeSelf) copy.SetActive(false);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                roots.Remove(cc);
                cc.transform._parent = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out var mapped): return mapped;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
                // Instances of plain serializable classes are returned as they are, so the copy
                // shares them with the original. Unity's Instantiate copies such fields by value.
                default: return value;
            }
        }
    }
}
