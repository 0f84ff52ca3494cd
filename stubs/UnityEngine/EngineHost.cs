// Stand-in for the Unity player itself: the one entry that a host (example/) and the tests call. RunFrame
// runs a frame of the player loop (Start, Update, Invoke calls, coroutines, audio, DOTween, then the
// frame's destroys); Focus / Pause / Quit deliver the application events; Reset (tests only) returns the
// stand-ins to a clean state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<InvokeCall> sInvokes = new List<InvokeCall>();
        static readonly Dictionary<string, MethodInfo> sMessages = new Dictionary<string, MethodInfo>();
        static readonly MainThreadContext sContext = new MainThreadContext();

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float dueTime;
        }

        /// <summary>Posted continuations (await) run on the main thread, during a frame, as in Unity.</summary>
        class MainThreadContext : SynchronizationContext
        {
            readonly Queue<KeyValuePair<SendOrPostCallback, object>> mQueue = new Queue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (mQueue)
                {
                    mQueue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
                }
            }

            public void Pump()
            {
                while (true)
                {
                    KeyValuePair<SendOrPostCallback, object> item;
                    lock (mQueue)
                    {
                        if (mQueue.Count == 0)
                        {
                            return;
                        }
                        item = mQueue.Dequeue();
                    }
                    Guard(() => item.Key(item.Value));
                }
            }

            public void Clear()
            {
                lock (mQueue)
                {
                    mQueue.Clear();
                }
            }
        }

        internal static void Register(GameObject go)
        {
            SynchronizationContext.SetSynchronizationContext(sContext);
            sObjects.Add(go);
        }

        internal static List<GameObject> SceneObjects() => sObjects.Where(go => !go.mDestroyed).ToList();

        /// <summary>Calls a Unity message: the method of that name on the class or its nearest base, any access.</summary>
        internal static void SendMessage(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message);
            if (method == null)
            {
                return;
            }
            object[] parameters = method.GetParameters().Length == args.Length ? args : new object[0];
            Guard(() => method.Invoke(target, parameters));
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!sMessages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                }
                sMessages[key] = method;
            }
            return method;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() => SceneObjects().SelectMany(go => go.mComponents.OfType<MonoBehaviour>().ToList());

        /// <summary>Presses a key for the next frame: GetKey, GetKeyDown and GetKeyUp see it in that frame.</summary>
        public static void PressKey(KeyCode key) => Input.sPending.Add(key);

        /// <summary>Runs one frame of the player loop that lasts the given real seconds.</summary>
        public static void RunFrame(float seconds)
        {
            SynchronizationContext.SetSynchronizationContext(sContext);
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            // Time.deltaTime here is always seconds × timeScale with no upper limit, whereas Unity
            // caps it at Time.maximumDeltaTime. So RunFrame(1) reports a full second here, where
            // Unity would report at most that cap.
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaledTime += seconds;
            // realtimeSinceStartup only advances by the seconds passed to RunFrame, unlike Unity,
            // which reads it from a real clock. A test that runs frames faster or slower than real
            // time still sees the simulated time.
            Time.realtimeSinceStartup += seconds;
            Time.time += Time.deltaTime;
            Input.sPressed = new HashSet<KeyCode>(Input.sPending);
            Input.sPending.Clear();

            sContext.Pump();
            foreach (MonoBehaviour b in Behaviours().ToList())
            {
                if (!b.mStarted && b.mAwoken && b.isActiveAndEnabled)
                {
                    b.mStarted = true;
                    SendMessage(b, "Start");
                }
            }
            // Only Start and Update are sent in a frame: this loop never calls FixedUpdate or
            // LateUpdate, which Unity calls every frame on active, enabled behaviours.
            foreach (MonoBehaviour b in Behaviours().ToList())
            {
                if (b.mStarted && b.isActiveAndEnabled)
                {
                    SendMessage(b, "Update");
                }
            }
            foreach (InvokeCall call in sInvokes.Where(i => i.dueTime <= Time.time).ToList())
            {
                sInvokes.Remove(call);
                if (call.owner)
                {
                    MethodInfo method = FindMethod(call.owner.GetType(), call.method);
                    if (method == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                        continue;
                    }
                    Guard(() => method.Invoke(call.owner, null));
                }
            }
            foreach (Coroutine coroutine in sCoroutines.ToList())
            {
                if (!coroutine.mOwner || !coroutine.mOwner.gameObject.activeInHierarchy)
                {
                    coroutine.Stop();
                }
                else if (coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
            sCoroutines.RemoveAll(c => c.mDone);
            foreach (AudioSource source in SceneObjects().SelectMany(go => go.GetComponents<AudioSource>()))
            {
                source.Advance(seconds);
            }
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            sContext.Pump();
            foreach (KeyValuePair<Object, float> due in sDestroys.Where(d => d.Value <= Time.time).ToList())
            {
                sDestroys.Remove(due);
                DestroyNow(due.Key);
            }
            Input.sPressed.Clear();
        }

        /// <summary>Runs frames of 1/60 s for the given seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds * 60));
            for (int i = 0; i < frames; i++)
            {
                RunFrame(1f / 60);
            }
        }

        /// <summary>Sends an application message to every behaviour on an active object.</summary>
        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                SendMessage(b, message, args);
            }
        }

        public static void Focus(bool hasFocus) => Broadcast("OnApplicationFocus", hasFocus);

        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

        /// <summary>Quits as Unity does: OnApplicationQuit, every object destroyed, PlayerPrefs written.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            DestroyAll();
            PlayerPrefs.Save();
        }

        /// <summary>For tests: a clean state, with the data folder given (a fresh temporary one when null).</summary>
        public static void Reset(string persistentDataPath = null)
        {
            DestroyAll();
            sDestroys.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sContext.Clear();
            DG.Tweening.DOTween.Clear();
            Time.Reset();
            Input.sPending.Clear();
            Input.sPressed.Clear();
            Input.multiTouchEnabled = true;
            Application.Reset(persistentDataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
            PlayerPrefs.Reset();
            Resources.Reset();
            SceneManagement.SceneManager.Reset();
            Social.Reset();
            RemoteSettings.Reset();
            Platform.Ads.Reset();
            Platform.Billing.Reset();
            Platform.LocalNotifications.Reset();
            Platform.Analytics.Reset();
            Platform.Haptics.Reset();
            Platform.ShareSheet.Reset();
        }

        static void DestroyAll()
        {
            foreach (GameObject go in SceneObjects().Where(go => go.transform.parent == null))
            {
                DestroyNow(go);
            }
        }

        internal static void ScheduleDestroy(Object obj, float time) => sDestroys.Add(new KeyValuePair<Object, float>(obj, time));

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.mComponents.ToList())
                    {
                        DestroyComponent(c);
                    }
                }
                foreach (GameObject g in tree)
                {
                    g.mDestroyed = true;
                    sObjects.Remove(g);
                }
                go.transform.mParent?.mChildren.Remove(go.transform);
                go.transform.mParent = null;
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.mComponents.Remove(component);
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.mAwoken && !b.mDestroyed)
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    SendMessage(b, "OnDisable");
                }
                SendMessage(b, "OnDestroy");
            }
            c.mDestroyed = true;
        }

        /// <summary>A single load destroys every object that DontDestroyOnLoad did not keep.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in SceneObjects().Where(go => go.transform.parent == null && !go.mKeptOnLoad))
            {
                DestroyNow(go);
            }
        }

        internal static void AddCoroutine(Coroutine coroutine) => sCoroutines.Add(coroutine);

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            sInvokes.Add(new InvokeCall { owner = owner, method = method, dueTime = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) => sInvokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
    }
}
