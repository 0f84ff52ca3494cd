// Stand-in for UnityEngine.GameObject: components, activity (Awake / OnEnable / OnDisable as Unity runs
// them), the hierarchy lookups and GameObject.Find over the active objects in the scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mInScene;
        internal bool mKeptOnLoad;
        internal bool mAwake = true;
        Transform mTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            mInScene = inScene;
            if (inScene)
            {
                EngineHost.Register(this);
            }
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy => mInScene && !mDestroyed && mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
            {
                return;
            }
            ChangeActivity(() => mActiveSelf = value);
        }

        /// <summary>Makes a change to the hierarchy, then runs OnEnable / OnDisable where activity changed.</summary>
        internal void ChangeActivity(Action change)
        {
            List<GameObject> tree = Tree();
            bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] != tree[i].activeInHierarchy)
                {
                    tree[i].OnActivityChanged(!before[i]);
                }
            }
        }

        internal void OnActivityChanged(bool active)
        {
            foreach (MonoBehaviour b in mComponents.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                {
                    b.Activate();
                }
                else if (b.enabled && b.mAwoken)
                {
                    EngineHost.SendMessage(b, "OnDisable");
                }
            }
        }

        /// <summary>Runs Awake and OnEnable for the active objects of a new hierarchy (Instantiate).</summary>
        internal void Wake()
        {
            foreach (GameObject go in Tree())
            {
                go.mAwake = true;
                if (go.activeInHierarchy)
                {
                    go.OnActivityChanged(true);
                }
            }
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> list = new List<GameObject> { this };
            foreach (Transform child in mTransform.mChildren)
            {
                list.AddRange(child.gameObject.Tree());
            }
            return list;
        }

        internal void EnsureRectTransform()
        {
            if (mTransform is RectTransform)
            {
                return;
            }
            RectTransform rect = new RectTransform();
            rect.mGameObject = this;
            rect.CopyFrom(mTransform);
            rect.TakeHierarchyOf(mTransform);
            mComponents[mComponents.IndexOf(mTransform)] = rect;
            mTransform = rect;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return mTransform;
            }
            if (componentType == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(componentType) || Attribute.IsDefined(componentType, typeof(RequireRectTransformAttribute), true))
            {
                EnsureRectTransform();
                if (componentType == typeof(RectTransform))
                {
                    return mTransform;
                }
            }
            // Unity's AddComponent also adds the components named by a RequireComponent attribute
            // on the type. This stub never reads that attribute; only RectTransform gets special
            // handling here.
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.mGameObject = this;
            mComponents.Add(component);
            if (component is MonoBehaviour behaviour && mAwake && activeInHierarchy)
            {
                behaviour.Activate();
            }
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => mComponents.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.mDestroyed);

        public T[] GetComponents<T>() => mComponents.Where(c => c is T && !c.mDestroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Tree())
            {
                if (includeInactive || go.activeInHierarchy || (!go.mInScene && go.mActiveSelf))
                {
                    list.AddRange(go.GetComponents<T>());
                }
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // The walk goes up through every parent whether or not it is active. Unity's
            // GetComponentInParent() without arguments skips inactive objects, so this can return
            // components that Unity would not.
            for (Transform t = mTransform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && !(found is Object o && o == null))
                {
                    return found;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.transform.parent == null && go.activeInHierarchy && go.name == path[0])
                {
                    if (path.Length == 1)
                    {
                        return go;
                    }
                    Transform found = go.transform.Find(string.Join("/", path.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            if (path.Length == 1)
            {
                return EngineHost.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
            }
            return null;
        }
    }

    /// <summary>Marks stand-in components that Unity gives a RectTransform (UI parts of plug-ins).</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    internal class RequireRectTransformAttribute : Attribute
    {
    }
}
