// Stand-in for the Unity player loop and scene manager (no engine here): the host API that loads scenes, steps frames and passes input on.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace UnityEngine
{
    // A loaded scene: its root objects. Templates (Resources.Load) live in one that is not live.
    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly bool live;
        internal readonly List<GameObject> roots = new List<GameObject>();

        internal SceneData(string name, bool live)
        {
            this.name = name;
            this.live = live;
        }
    }

    public static class EngineLoop
    {
        public static float FrameTime = 1f / 30;
        public static int ErrorCount;
        public static readonly List<string> Errors = new List<string>();

        static string dataFolder;
        public static string DataFolder
        {
            get { return dataFolder ?? Path.Combine(Directory.GetCurrentDirectory(), "save"); }
            set
            {
                dataFolder = value;
                PlayerPrefs.Forget();
            }
        }

        internal static SceneData current = new SceneData("", true);
        internal static SceneData keep = new SceneData("DontDestroyOnLoad", true);
        internal static SceneData templates = new SceneData("Templates", false);
        internal static bool buildingTemplate;
        internal static SceneData CreationScene => buildingTemplate ? templates : current;

        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Action pointerAction;
        static GameObject pointed;

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        public static void Start(string scene)
        {
            LoadNow(scene);
        }

        internal static bool HasScene(string name) => builders.ContainsKey(name);

        // The old scene goes (but what DontDestroyOnLoad kept); the new one is built by its registered builder.
        internal static void LoadNow(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                LogError("Scene '" + name + "' is not registered.");
                return;
            }
            // The old scene is destroyed and the new one built inside this call, whereas Unity
            // finishes a single-mode LoadScene only in the next frame.
            foreach (GameObject root in current.roots.ToArray()) Life.DestroyNow(root);
            current = new SceneData(name, true);
            Time.LevelLoaded();
            try
            {
                build();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        public static void Step(float dt)
        {
            Input.Advance();
            Time.Advance(dt);
            Action pointer = pointerAction;
            pointerAction = null;
            pointer?.Invoke();
            SendMouse(pointed, "OnMouseOver");

            List<MonoBehaviour> behaviours = RunStarts();
            foreach (MonoBehaviour mb in behaviours) Frame(mb, Life.UpdateMessage);
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready) co.Advance();
            coroutines.RemoveAll(co => co.done);
            foreach (MonoBehaviour mb in Behaviours()) Frame(mb, Life.LateUpdateMessage);

            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress rises by a fixed 0.3 a frame, so from 0 it reads 0.3, 0.6, then 0.9,
                // and holds there until allowSceneActivation is set. The scene then loads on the
                // Step after the one that reached 0.9. Unity's progress follows the real load,
                // though it also holds at 0.9.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadNow(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }

            for (int pass = 0; pass < 100 && pendingDestroy.Count > 0; pass++)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) Life.DestroyNow(o);
            }
        }

        static void Frame(MonoBehaviour mb, int message)
        {
            var m = Life.FrameMessages(mb)[message];
            if (m != null && mb.started && mb.IsActiveAndEnabled) Life.Call(mb, m);
        }

        // Start runs once, before the first Update, for every awake, active and enabled behaviour.
        // Returns the behaviours active after it, for Update.
        static List<MonoBehaviour> RunStarts()
        {
            List<MonoBehaviour> behaviours = Behaviours();
            for (int pass = 0; pass < 100; pass++)
            {
                List<MonoBehaviour> waiting = behaviours.FindAll(mb => mb.awoken && !mb.started && mb.enabled);
                if (waiting.Count == 0) break;
                foreach (MonoBehaviour mb in waiting)
                {
                    if (mb.started || !mb.IsActiveAndEnabled) continue;
                    mb.started = true;
                    Life.Call(mb, Life.FrameMessages(mb)[Life.StartMessage]);
                }
                behaviours = Behaviours();
            }
            return behaviours;
        }

        // The behaviours on objects active in hierarchy, in hierarchy order.
        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            // Update and LateUpdate follow this list: hierarchy order, with the current scene
            // before DontDestroyOnLoad. Unity sets no order among scripts beyond its execution
            // order settings.
            foreach (GameObject go in AllLive(true))
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        // Every object of the loaded scenes, in hierarchy order, active or not (with activeOnly, those active in hierarchy).
        internal static List<GameObject> AllLive(bool activeOnly = false)
        {
            var all = new List<GameObject>();
            foreach (SceneData scene in new[] { current, keep })
                foreach (GameObject root in scene.roots) AddTree(root, all, activeOnly);
            return all;
        }

        internal static void AddTree(GameObject go, List<GameObject> all, bool activeOnly)
        {
            if (go.dead || (activeOnly && !go.activeSelfField)) return;
            all.Add(go);
            foreach (Transform child in go.transformField.children) AddTree(child.gameObjectField, all, activeOnly);
        }

        internal static SceneData SceneOf(GameObject go)
        {
            Transform t = go.transformField;
            while (t.parentField is not null) t = t.parentField;
            return t.gameObjectField.scene;
        }

        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string[] parts = path.Split('/');
            foreach (SceneData scene in new[] { current, keep })
                foreach (GameObject root in scene.roots)
                {
                    GameObject found = Descend(root, parts, 0);
                    if (found is not null) return found;
                }
            return null;
        }

        static GameObject Descend(GameObject go, string[] parts, int i)
        {
            // Inactive objects match too, and a name with no slash matches only a root. Unity's
            // GameObject.Find skips inactive objects and finds a slashless name at any depth.
            if (go.dead || go.nameField != parts[i]) return null;
            if (i == parts.Length - 1) return go;
            foreach (Transform child in go.transformField.children)
            {
                GameObject found = Descend(child.gameObjectField, parts, i + 1);
                if (found is not null) return found;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            if (go is null) return null;
            string path = go.nameField;
            for (Transform t = go.transformField.parentField; t is not null; t = t.parentField)
                path = t.gameObjectField.nameField + "/" + path;
            return path;
        }

        public static List<(string path, string text)> Texts(GameObject root = null)
        {
            List<GameObject> objects;
            if (root is null) objects = AllLive(true);
            else
            {
                objects = new List<GameObject>();
                if (root.activeInHierarchy) AddTree(root, objects, true);
            }
            var texts = new List<(string path, string text)>();
            foreach (GameObject go in objects)
            {
                if (!Drawn(go)) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is Behaviour b) || !b.enabled) continue;
                    string text = c is Text t ? t.text
                        : c is TMP_Text tmp ? tmp.text
                        : c is InputField input ? input.text
                        : c is TMP_InputField tmpInput ? tmpInput.text
                        : null;
                    if (!string.IsNullOrEmpty(text)) texts.Add((PathOf(go), text));
                }
            }
            return texts;
        }

        // An object under a Canvas that is not enabled is not drawn and takes no pointer events.
        static bool Drawn(GameObject go)
        {
            for (Transform t = go.transformField; t is not null; t = t.parentField)
                foreach (Component c in t.gameObjectField.components)
                    if (c is Canvas canvas && !canvas.enabled) return false;
            return true;
        }

        // Sets the text of the input field on the object, as typing would; false when it has none.
        public static bool Type(GameObject go, string text)
        {
            foreach (Component c in go.components)
            {
                if (c is InputField input) input.text = text;
                else if (c is TMP_InputField tmpInput) tmpInput.text = text;
                else continue;
                return true;
            }
            return false;
        }

        // The pointer leaves the object it was on and rests on this one (none: off every object), then a frame steps.
        public static void Hover(GameObject go)
        {
            PointTo(go);
            Step(FrameTime);
        }

        // Pointer exit and enter reach, as in Unity, only the objects left or entered: not those above both.
        static void PointTo(GameObject go)
        {
            if (ReferenceEquals(pointed, go)) return;
            Transform both = Object.IsNull(pointed) || Object.IsNull(go) ? null : Above(pointed, go);
            SendMouse(pointed, "OnMouseExit");
            // Unity sends enter and exit to each object with a handler, from the one entered or
            // left up to the shared parent; SendPointer stops at the first one.
            SendPointer<IPointerExitHandler>(pointed, 0, (h, e) => h.OnPointerExit(e), both);
            pointed = go;
            SendMouse(go, "OnMouseEnter");
            SendPointer<IPointerEnterHandler>(go, 0, (h, e) => h.OnPointerEnter(e), both);
        }

        // The nearest object that holds both (either one included), or null.
        static Transform Above(GameObject a, GameObject b)
        {
            for (Transform t = a.transformField; t is not null; t = t.parentField)
                for (Transform u = b.transformField; u is not null; u = u.parentField)
                    if (ReferenceEquals(t, u)) return t;
            return null;
        }

        // A player's click: the pointer enters, the button goes down (a frame), up (a frame), and the pointer
        // leaves, unless it rested there before.
        public static void Click(GameObject go, int button = 0)
        {
            KeyCode mouse = KeyCode.Mouse0 + button;
            bool rested = ReferenceEquals(pointed, go);
            PointTo(go);
            Input.Hold(mouse);
            pointerAction = () =>
            {
                if (button == 0) SendMouse(go, "OnMouseDown");
                SendPointer<IPointerDownHandler>(go, button, (h, e) => h.OnPointerDown(e));
            };
            Step(FrameTime);
            Input.Release(mouse);
            pointerAction = () =>
            {
                if (button == 0)
                {
                    SendMouse(go, "OnMouseUp");
                    SendMouse(go, "OnMouseUpAsButton");
                }
                SendPointer<IPointerClickHandler>(go, button, (h, e) => h.OnPointerClick(e));
            };
            Step(FrameTime);
            if (!rested) PointTo(null);
        }

        // OnMouse* go to every behaviour of the object, unless it has colliders and all are off.
        static void SendMouse(GameObject go, string message)
        {
            if (Object.IsNull(go) || !go.activeInHierarchy || !Drawn(go)) return;
            bool hasCollider = false, colliderOn = false;
            foreach (Component c in go.components)
                if (c is Collider2D col)
                {
                    hasCollider = true;
                    colliderOn |= col.enabled;
                }
            // Unity sends OnMouse* only to an object whose enabled collider the pointer ray hits.
            // Here an object with no collider receives them as well, and nothing is raycast.
            if (hasCollider && !colliderOn) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.dead) Life.Send(mb, message);
        }

        // Event system handlers: the first object up the parent chain (below stop) that has one gets the event.
        static void SendPointer<T>(GameObject go, int button, Action<T, PointerEventData> call, Transform stop = null) where T : class
        {
            if (Object.IsNull(go) || !go.activeInHierarchy || !Drawn(go)) return;
            var data = new PointerEventData(null) { button = (PointerEventData.InputButton)button };
            for (Transform t = go.transformField; t is not null && !ReferenceEquals(t, stop); t = t.parentField)
            {
                var handlers = new List<T>();
                foreach (Component c in t.gameObjectField.components)
                    if (c is T h && (!(c is Behaviour b) || b.IsActiveAndEnabled)) handlers.Add(h);
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                {
                    try
                    {
                        call(h, data);
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
                return;
            }
        }

        public static void Quit()
        {
            foreach (GameObject go in AllLive())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) Life.Send(mb, "OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (SceneData scene in new[] { current, keep, templates })
                foreach (GameObject root in scene.roots) Life.Kill(root);
            current = new SceneData("", true);
            keep = new SceneData("DontDestroyOnLoad", true);
            templates = new SceneData("Templates", false);
            buildingTemplate = false;
            pendingDestroy.Clear();
            coroutines.Clear();
            loads.Clear();
            builders.Clear();
            pointerAction = null;
            pointed = null;
            FrameTime = 1f / 30;
            Resources.Forget();
            Time.Reset();
            Input.Reset();
            Random.ResetSeed();
            PlayerPrefs.Forget();
            Application.Forget();
            Camera.mainCamera = null;
            RenderTexture.active = null;
            Analytics.Analytics.Events.Clear();
            Errors.Clear();
            ErrorCount = 0;
        }

        internal static void LogException(Exception e)
        {
            Errors.Add(e.ToString());
            ErrorCount++;
            Console.Error.WriteLine("[Exception] " + e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static void LogError(string message)
        {
            Errors.Add(message);
            ErrorCount++;
            Console.Error.WriteLine("[Error] " + message);
        }
    }
}
