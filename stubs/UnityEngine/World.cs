// Stand-in of the Unity engine: the world the game runs in — its objects, their lifecycle messages, scene loads and the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();   // every GameObject, prefabs too, in creation order
        internal static SceneData activeScene = Untitled();
        static readonly SceneData kept = new SceneData("DontDestroyOnLoad", -1, null);
        static List<GameObject> building;   // objects made while a scene's build runs
        static bool inFrame;
        internal static bool loading;
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Whether a frame or a scene load is under way (scene loads then wait for its end).</summary>
        internal static bool busy => inFrame || loading;

        static SceneData Untitled() => new SceneData("", -1, null);

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (go.prefab) return;
            go.owner = activeScene;
            if (building == null) return;
            building.Add(go);
            go.awaitingWake = true;
        }

        /// <summary>A snapshot of the objects of the loaded scenes (and kept ones), in creation order.</summary>
        internal static GameObject[] LiveObjects() => objects.Where(go => go.InWorld).ToArray();

        internal static void SetOwner(GameObject go, SceneData owner, bool prefab)
        {
            go.owner = owner;
            go.prefab = prefab;
            foreach (Transform child in go.transform.children) SetOwner(child.gameObject, owner, prefab);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Object.IsAlive(go) && go.InWorld) SetOwner(go.transform.root.gameObject, kept, false);
        }

        internal static GameObject Find(string name, bool includeInactive)
        {
            foreach (GameObject go in LiveObjects())
                if (go.name == name && (includeInactive || go.activeInHierarchy)) return go;
            return null;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal static Camera FindMainCamera()
        {
            foreach (GameObject go in LiveObjects())
                if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera camera && camera.enabled)
                    return camera;
            return null;
        }

        // ---- lifecycle ----

        /// <summary>Awake (once) then OnEnable (when enabled) of a component of an active object.</summary>
        internal static void Wake(Component c)
        {
            if (!Object.IsAlive(c) || !c.gameObject.InWorld || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabledFlag && !b.onEnableCalled && Object.IsAlive(b) && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (!go.InWorld || go.awaitingWake) return;
            bool active = go.activeInHierarchy;
            if (active && !wasActive) Activate(go);
            else if (!active && wasActive) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Disable(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>OnDisable when OnEnable was the last of the two called; the object's coroutines stop.</summary>
        static void Disable(Component c)
        {
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (!(c is Behaviour b) || !b.onEnableCalled) return;
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || !Object.IsAlive(b) || !b.gameObject.InWorld || !b.gameObject.activeInHierarchy) return;
            if (b.enabledFlag && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable");
            }
            else if (!b.enabledFlag && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        static bool Runs(MonoBehaviour b) =>
            Object.IsAlive(b) && b.awoken && b.enabledFlag && b.gameObject.InWorld && b.gameObject.activeInHierarchy;

        static void EnsureStarted(MonoBehaviour b)
        {
            if (b.started || !Runs(b)) return;
            b.started = true;
            Call(b, "Start");
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b) found.Add(b);
            return found;
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsAlive(obj) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                if (go.InWorld)
                {
                    foreach (GameObject g in tree.Where(g => g.activeInHierarchy).ToArray())
                        foreach (Component c in g.components.ToArray()) Disable(c);
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c.awoken) Call(c, "OnDestroy");
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                        c.destroyed = true;
                    }
                    objects.Remove(g);
                    g.destroyed = true;
                }
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component component)
            {
                if (component.gameObject.InWorld && component.gameObject.activeInHierarchy) Disable(component);
                if (component.awoken) Call(component, "OnDestroy");
                if (component is MonoBehaviour mb) Coroutines.StopAll(mb);
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
        }

        // ---- cloning ----

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or a Component can be cloned in this stub; Unity's Instantiate
            // also copies other Objects, such as a ScriptableObject.
            if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a Component here.");
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Cloning.CloneTree(source, clones);
            Cloning.CopyComponents(clones);
            clone.name = source.name + "(Clone)";
            clone.transform.localScale = source.transform.localScale;
            clone.transform.rotation = rotation ?? source.transform.rotation;
            clone.transform.position = position ?? source.transform.position;
            if (!clone.awaitingWake && clone.activeInHierarchy) Activate(clone);
            return (T)clones[original];
        }

        // ---- messages ----

        /// <summary>The methods so named on the script's type and its bases, public or not, most derived first.</summary>
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !list.Any(k => SameParameters(k, m))) list.Add(m);
            return methodCache[(type, name)] = list.ToArray();
        }

        static bool SameParameters(MethodInfo a, MethodInfo b) =>
            a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));

        /// <summary>Calls the message on one component; false when it has no such method.</summary>
        internal static bool Call(Component c, string name, bool hasArg = false, object arg = null)
        {
            MethodInfo none = null, one = null;
            object converted = null;
            foreach (MethodInfo m in Methods(c.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) none ??= m;
                else if (ps.Length == 1 && one == null)
                {
                    if (!hasArg) converted = ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
                    if (!hasArg || Convert(arg, ps[0].ParameterType, out converted)) one = m;
                }
            }
            MethodInfo chosen = hasArg ? one ?? none : none ?? one;
            if (chosen == null) return false;
            object[] args = chosen.GetParameters().Length == 0 ? new object[0] : new[] { converted };
            Guard(() =>
            {
                if (chosen.Invoke(c, args) is System.Collections.IEnumerator routine && c is MonoBehaviour mb && Object.IsAlive(mb))
                    mb.StartCoroutine(routine);
            });
            return true;
        }

        /// <summary>The argument as the parameter takes it; a string is read into a number, bool or enum,
        /// or into an array or List of them from comma-separated values.</summary>
        internal static bool Convert(object arg, Type type, out object value)
        {
            value = arg;
            if (arg == null) return !type.IsValueType;
            if (type.IsInstanceOfType(arg)) return true;
            // A string argument given to Call, and so to SendMessage in this stub, is parsed into
            // the parameter's number, bool, enum, array or List type; Unity's SendMessage does no
            // such parsing and passes the value on as it is.
            if (!(arg is string text)) return false;
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (isList || (type.IsArray && type.GetArrayRank() == 1))
            {
                Type elementType = isList ? type.GetGenericArguments()[0] : type.GetElementType();
                string[] parts = text.Trim().Length == 0 ? new string[0] : text.Split(',');
                Array elements = Array.CreateInstance(elementType, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    if (!Convert(parts[i], elementType, out object element)) return false;
                    elements.SetValue(element, i);
                }
                value = isList ? Activator.CreateInstance(type, elements) : elements;
                return true;
            }
            try
            {
                value = type.IsEnum ? Enum.Parse(type, text.Trim(), true)
                    : System.Convert.ChangeType(text.Trim(), type, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
            {
                return false;
            }
        }

        /// <summary>Runs a script's code; an exception is printed and the frame goes on.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>The message to every script of the object, enabled or not.</summary>
        internal static void SendToAll(GameObject go, string message) => SendToAll(go, message, false, null);

        internal static void SendToAll(GameObject go, string message, object arg) => SendToAll(go, message, true, arg);

        static bool SendToAll(GameObject go, string message, bool hasArg, object arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && Object.IsAlive(c)) received |= Call(c, message, hasArg, arg);
            return received;
        }

        internal static void SendMessage(GameObject go, string methodName, bool hasArg, object value)
        {
            if (!go.activeInHierarchy) return;
            if (!SendToAll(go, methodName, hasArg, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal static void QueueInvoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, Time.time + delay));

        static void RunInvokes()
        {
            foreach (var pending in invokes.ToArray())
            {
                if (Object.IsAlive(pending.target) && Time.time + 1e-4f < pending.due) continue;
                invokes.Remove(pending);
                if (!Object.IsAlive(pending.target)) continue;
                MethodInfo method = Methods(pending.target.GetType(), pending.method).FirstOrDefault(m => m.GetParameters().Length == 0);
                if (method == null)
                    Debug.LogError("Trying to Invoke method: " + pending.target.GetType().Name + "." + pending.method + " couldn't be called.");
                else
                    Guard(() => method.Invoke(pending.target, new object[0]));
            }
        }

        // ---- scenes and frames ----

        /// <summary>Destroys what DontDestroyOnLoad did not keep, builds the scene, then wakes its objects in creation order.</summary>
        internal static void LoadScene(SceneData scene)
        {
            ProcessDestroys();
            foreach (GameObject go in LiveObjects())
                if (go.owner != kept && go.transform.parent == null) DestroyNow(go);
            activeScene = scene;
            List<GameObject> made = building = new List<GameObject>();
            try
            {
                scene.build?.Invoke();
            }
            finally
            {
                building = null;
                foreach (GameObject go in made) go.awaitingWake = false;
            }
            foreach (GameObject go in made)
                if (go.InWorld && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Wake(c);
            ProcessDestroys();
        }

        /// <summary>One frame: Start, the console's action, Update, FixedUpdate, the physics step, coroutines, due Invokes,
        /// then destroys and a scene load.</summary>
        internal static void RunFrame(Action console)
        {
            Time.frameCount++;
            Input.BeginFrame();
            inFrame = true;
            try
            {
                foreach (MonoBehaviour b in Behaviours()) EnsureStarted(b);
                if (console != null) Guard(console);
                // As Unity: the fixed step and its physics first, then Update.
                foreach (string message in new[] { "FixedUpdate", null, "Update" })
                {
                    // This loop sends FixedUpdate and steps physics exactly once per frame, and it
                    // sends no LateUpdate; Unity runs the fixed step zero or more times per frame
                    // by the fixed timestep and calls LateUpdate after Update.
                    if (message == null) { Guard(Physics2D.Step); continue; }
                    foreach (MonoBehaviour b in Behaviours())
                        if (Runs(b))
                        {
                            EnsureStarted(b);
                            if (Runs(b)) Call(b, message);
                        }
                }
                Coroutines.Run();
                RunInvokes();
                ProcessDestroys();
                SceneManagement.SceneManager.LoadPending();
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            Coroutines.Clear();
            building = null;
            inFrame = loading = false;
            activeScene = Untitled();
            Time.frameCount = 0;
            Input.Reset();
            Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
            Application.quitRequested = false;
        }
    }
}
