// Stand-in for the Unity engine: the frame driver (stand-in-only API), object registry, message calls, coroutines,
// end-of-frame destroys and scene loads. The host and the tests drive everything through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 0.02f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _pendingDestroys = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<string> _logLines = new List<string>();
        private static readonly List<Exception> _exceptions = new List<Exception>();
        private static int _suspendActivation;
        private static float _fixedAccumulator;
        private static int? _pendingScene;
        private static LoadSceneMode _pendingSceneMode;
        private static string _dataPath;

        public static event Action OnFrame;

        public static Action<int> LoadSceneHandler;

        // How many times Reset has run (0 at start): lets plugins drop work that belongs to an earlier run.
        public static int ResetCount { get; private set; }

        public static List<string> LogLines { get { return _logLines; } }

        // Exceptions thrown by message methods, coroutines and hooks: logged (as the engine does) and kept here.
        public static List<Exception> Exceptions { get { return _exceptions; } }

        public static string DataPath
        {
            get
            {
                if (_dataPath == null)
                {
                    _dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                }
                Directory.CreateDirectory(_dataPath);
                return _dataPath;
            }
            set
            {
                if (value != _dataPath)
                {
                    PlayerPrefs.ClearCache();
                }
                _dataPath = value;
            }
        }

        public static string ResourcesRoot
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return _objects.Where(o => o._transform._parent == null && !o._destroyed).ToArray(); }
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return _objects.Where(o => !o._destroyed).ToArray();
        }

        // ---- frames ----

        public static void Frame()
        {
            // What the host or a test did between frames (a click) belongs to the frame before, as a click runs in the
            // engine's Update: its destroys take effect before the next frame, so a coroutine's `yield null` resumes after them.
            ProcessDestroys();
            Time.Advance(FrameTime);

            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                RunStart(behaviour);
            }
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixedStep();
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (behaviour._started && behaviour.isActiveAndEnabled && !behaviour._destroyed)
                    {
                        Send(behaviour, "FixedUpdate");
                    }
                }
                Physics2D.Step(Time.fixedDeltaTime);
                Time.EndFixedStep();
            }

            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour._started && behaviour.isActiveAndEnabled && !behaviour._destroyed)
                {
                    Send(behaviour, "Update");
                }
            }

            // Frame has no LateUpdate pass: Unity sends LateUpdate to each started, active and
            // enabled behaviour after Update and the resumed yield-null coroutines.
            RunCoroutines(false);

            if (OnFrame != null)
            {
                foreach (Action hook in OnFrame.GetInvocationList())
                {
                    Guard(hook);
                }
            }

            RunCoroutines(true);
            ProcessDestroys();
            Input.EndFrame();
            LoadPendingScene();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed && go._transform._parent == null)
                {
                    DestroyGameObject(go);
                }
            }
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _pendingDestroys.Clear();
            _pendingScene = null;
            _fixedAccumulator = 0;
            _suspendActivation = 0;
            OnFrame = null;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.ClearCache();
            Social.Active = null;
            Physics2D.Reset();
            RenderTexture.active = null;
            Resources.ClearCache();
            _logLines.Clear();
            _exceptions.Clear();
            ResetCount++;
        }

        public static void SetApplicationPause(bool paused)
        {
            if (paused)
            {
                PlayerPrefs.Save();
            }
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled && !behaviour._destroyed)
                {
                    Send(behaviour, "OnApplicationPause", paused);
                }
            }
        }

        // The application is closing: OnApplicationQuit to every active MonoBehaviour, then PlayerPrefs are written.
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled && !behaviour._destroyed)
                {
                    Send(behaviour, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        internal static void Log(string line)
        {
            _logLines.Add(line);
            Console.WriteLine(line);
        }

        // ---- registry and lifecycle ----

        internal static void Register(GameObject go)
        {
            if (Resources.BuildingAsset > 0)
            {
                go._isAsset = true;
                return;
            }
            _objects.Add(go);
        }

        internal static void OnComponentAdded(Component component)
        {
            if (component is MonoBehaviour behaviour && !component._gameObject._isAsset)
            {
                _behaviours.Add(behaviour);
                if (_suspendActivation == 0)
                {
                    Activate(behaviour);
                }
            }
        }

        internal static void Activate(MonoBehaviour behaviour)
        {
            if (behaviour._destroyed || !behaviour._gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour._awoken)
            {
                behaviour._awoken = true;
                // Activation sends only Awake; Unity also sends OnEnable right after Awake to an
                // enabled behaviour, and again whenever its object becomes active.
                Send(behaviour, "Awake");
            }
        }

        internal static void Deactivate(MonoBehaviour behaviour)
        {
            // Deactivation only stops the behaviour's coroutines; Unity also sends OnDisable here,
            // including just before OnDestroy when the behaviour is destroyed.
            StopAllCoroutines(behaviour);
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go._components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Activate(behaviour);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                ActivateTree(child._gameObject);
            }
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Deactivate(behaviour);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                DeactivateTree(child._gameObject);
            }
        }

        // Runs a change of active state or parent and sends the messages a change of activeInHierarchy calls for.
        internal static void ChangeActivation(GameObject go, Action change)
        {
            bool was = go.activeInHierarchy;
            change();
            bool now = go.activeInHierarchy;
            if (was == now || _suspendActivation > 0 || go._isAsset)
            {
                return;
            }
            if (now)
            {
                ActivateTree(go);
            }
            else
            {
                DeactivateTree(go);
            }
        }

        internal static void Suspend()
        {
            _suspendActivation++;
        }

        internal static void Resume()
        {
            _suspendActivation--;
        }

        private static void RunStart(MonoBehaviour behaviour)
        {
            if (!behaviour._started && behaviour.isActiveAndEnabled && behaviour._awoken && !behaviour._destroyed)
            {
                behaviour._started = true;
                Send(behaviour, "Start");
            }
        }

        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go._transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = go._transform;
            RectTransform rect = new RectTransform();
            rect._gameObject = go;
            rect._localPosition = old._localPosition;
            rect._localRotation = old._localRotation;
            rect._localScale = old._localScale;
            rect._parent = old._parent;
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = rect;
            }
            foreach (Transform child in old._children)
            {
                child._parent = rect;
                rect._children.Add(child);
            }
            old._children.Clear();
            go._components[go._components.IndexOf(old)] = rect;
            go._transform = rect;
            old._destroyed = true;
            return rect;
        }

        // ---- destroys ----

        internal static void QueueDestroy(Object obj)
        {
            _pendingDestroys.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (_pendingDestroys.Count > 0)
            {
                Object[] batch = _pendingDestroys.ToArray();
                _pendingDestroys.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform transform)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses to
                // destroy a Transform, logs an error and leaves the object in place.
                DestroyGameObject(transform._gameObject);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component._gameObject._components.Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go._destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                DeactivateTree(go);
            }
            DestroyTree(go);
            if (go._transform._parent != null)
            {
                go._transform._parent._children.Remove(go._transform);
                go._transform._parent = null;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go._transform._children.ToArray())
            {
                DestroyTree(child._gameObject);
            }
            foreach (Component component in go._components.ToArray())
            {
                DestroyComponent(component);
            }
            go._destroyed = true;
            _objects.Remove(go);
        }

        private static void DestroyComponent(Component component)
        {
            if (component._destroyed)
            {
                return;
            }
            if (component is MonoBehaviour behaviour)
            {
                Deactivate(behaviour);
                if (behaviour._awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                _behaviours.Remove(behaviour);
            }
            component._destroyed = true;
            Physics2D.Forget(component);
        }

        // ---- scenes ----

        internal static void RequestScene(int index, LoadSceneMode mode)
        {
            _pendingScene = index;
            _pendingSceneMode = mode;
        }

        private static void LoadPendingScene()
        {
            if (_pendingScene == null)
            {
                return;
            }
            int index = _pendingScene.Value;
            _pendingScene = null;
            if (_pendingSceneMode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Roots.ToArray())
                {
                    if (!go._persistent)
                    {
                        DestroyGameObject(go);
                    }
                }
            }
            if (LoadSceneHandler != null)
            {
                Guard(() => LoadSceneHandler(index));
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMessage(Type type, string name)
        {
            lock (_messages)
            {
                if (_messages.TryGetValue((type, name), out MethodInfo cached))
                {
                    return cached;
                }
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == name && !method.IsGenericMethodDefinition)
                        {
                            found = method;
                            break;
                        }
                    }
                }
                _messages[(type, name)] = found;
                return found;
            }
        }

        internal static void Send(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), name);
            if (method == null)
            {
                return;
            }
            object[] callArgs = method.GetParameters().Length == 0 ? null : args;
            if (callArgs != null && callArgs.Length != method.GetParameters().Length)
            {
                return;
            }
            try
            {
                object result = method.Invoke(behaviour, callArgs);
                if (result is IEnumerator routine)
                {
                    StartCoroutine(behaviour, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Report(e);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        private static void Report(Exception e)
        {
            _exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            Step(coroutine);
            if (!coroutine._done)
            {
                _coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine coroutine)
        {
            if (coroutine != null && coroutine._owner == owner)
            {
                Finish(coroutine);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine._owner == owner)
                {
                    Finish(coroutine);
                }
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine._done = true;
            coroutine._stack.Clear();
            _coroutines.Remove(coroutine);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine._done)
                {
                    _coroutines.Remove(coroutine);
                    continue;
                }
                if (coroutine._owner._destroyed || !coroutine._owner._gameObject.activeInHierarchy)
                {
                    Finish(coroutine);
                    continue;
                }
                if (coroutine._lastStepFrame == Time.frameCount && !endOfFrame)
                {
                    continue;
                }
                if (IsReady(coroutine, endOfFrame))
                {
                    Step(coroutine);
                    if (coroutine._done)
                    {
                        _coroutines.Remove(coroutine);
                    }
                }
            }
        }

        private static bool IsReady(Coroutine coroutine, bool endOfFrame)
        {
            object waiting = coroutine._waitingFor;
            if (waiting is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (waiting is WaitForSeconds seconds)
            {
                return Time.time >= coroutine._resumeAt - 1e-5f;
            }
            if (waiting is WaitForSecondsRealtime)
            {
                return Time.realtimeSinceStartup >= coroutine._resumeAt - 1e-5f;
            }
            // Any other yielded value resumes on the next frame's pass, a Coroutine and
            // WaitForFixedUpdate included; Unity waits until a yielded Coroutine has finished, and
            // resumes after WaitForFixedUpdate only once the next fixed step has run.
            return true;
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine._lastStepFrame = Time.frameCount;
            coroutine._waitingFor = null;
            while (coroutine._stack.Count > 0 && !coroutine._done)
            {
                IEnumerator top = coroutine._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(coroutine);
                    return;
                }
                if (coroutine._done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine._stack.Pop();
                    continue;
                }
                // Step keeps a yielded IEnumerator only as the wait value and does not push it
                // onto _stack, so its body does not run; Unity runs a yielded IEnumerator as a
                // nested coroutine and resumes this one when it ends.
                object current = top.Current;
                coroutine._waitingFor = current;
                if (current is WaitForSeconds seconds)
                {
                    coroutine._resumeAt = Time.time + seconds._seconds;
                }
                else if (current is WaitForSecondsRealtime realtime)
                {
                    coroutine._resumeAt = Time.realtimeSinceStartup + realtime._seconds;
                }
                return;
            }
            coroutine._done = true;
        }

        // ---- placeholders (the scene's missing content) ----

        public static void FillPlaceholders()
        {
            foreach (GameObject go in AllObjects())
            {
                foreach (Component component in go._components.ToArray())
                {
                    FillPlaceholders(component, go._isPlaceholder ? go._placeholderDepth : 0);
                }
            }
        }

        private const int MaxPlaceholderDepth = 4;

        internal static void FillPlaceholders(Component component, int depth)
        {
            if (depth >= MaxPlaceholderDepth || component._destroyed || component.GetType().Assembly == typeof(EngineLoop).Assembly)
            {
                return;
            }
            FillFields(component, component._gameObject, "", depth);
        }

        // As a scene load leaves them: strings "", serializable class fields an instance, other arrays empty;
        // engine object references a placeholder.
        private static void FillFields(object target, GameObject owner, string prefix, int depth)
        {
            if (depth >= MaxPlaceholderDepth)
            {
                return;
            }
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                string name = prefix + field.Name;
                if (type.IsArray && IsPlaceholderType(type.GetElementType()))
                {
                    Array array = value as Array;
                    if (array == null)
                    {
                        // A null array of engine objects gets three placeholder elements here,
                        // whereas a scene load leaves such a field as an empty array.
                        array = Array.CreateInstance(type.GetElementType(), 3);
                        field.SetValue(target, array);
                    }
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array.GetValue(i) as Object == null)
                        {
                            array.SetValue(CreatePlaceholderValue(owner, name + i, type.GetElementType(), depth + 1), i);
                        }
                    }
                }
                else if (IsPlaceholderType(type))
                {
                    if (value as Object == null)
                    {
                        field.SetValue(target, CreatePlaceholderValue(owner, name, type, depth + 1));
                    }
                }
                else if (value != null)
                {
                    if (IsSerializableClass(type))
                    {
                        FillFields(value, owner, name + ".", depth + 1);
                    }
                }
                else if (type == typeof(string))
                {
                    field.SetValue(target, "");
                }
                else if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (IsSerializableClass(type))
                {
                    object created = PrefabLoader.Create(type);
                    field.SetValue(target, created);
                    FillFields(created, owner, name + ".", depth + 1);
                }
            }
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            // The engine bases of a game component count too (a PagedScrollRect's ScrollRect.content is in the scene).
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null)
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        private static bool IsPlaceholderType(Type type)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return false;
            }
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Sprite)
                || type == typeof(Texture2D) || type == typeof(Material) || type == typeof(AudioClip);
        }

        private static Object CreatePlaceholderValue(GameObject owner, string name, Type type, int depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = CreatePlaceholder(owner, name, type, depth);
                return type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            Object asset = Resources.CreateBlank(type);
            asset.name = name;
            return asset;
        }

        internal static GameObject CreatePlaceholder(GameObject parent, string name, Type componentType, int depth)
        {
            GameObject go = new GameObject(name);
            go._isPlaceholder = true;
            go._placeholderDepth = depth;
            if (parent._transform is RectTransform)
            {
                MakeRectTransform(go);
            }
            go._transform.SetParent(parent._transform, false);
            if (componentType != null && componentType != typeof(GameObject))
            {
                Component component = go.AddComponent(componentType);
                FillPlaceholders(component, depth);
            }
            return go;
        }
    }
}
