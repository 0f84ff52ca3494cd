// Stand-in for UnityEngine.Object: names, Unity's null semantics for destroyed objects, Destroy at the end
// of the frame, DontDestroyOnLoad, Instantiate (hierarchy cloned with its components, clones woken) and
// FindObjectOfType / FindObjectsOfType over the objects in the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }

    public class Object
    {
        static int sNextId = 0;
        int mInstanceId = ++sNextId;
        string mName = "";
        internal bool mDestroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => mInstanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && mDestroyed);

        public override int GetHashCode() => mInstanceId;

        public override string ToString() => mName + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                EngineHost.ScheduleDestroy(obj, Time.time + t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                EngineHost.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                go.transform.root.gameObject.mKeptOnLoad = true;
            }
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.mComponents)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = Instantiate(original, parent, false);
            Transform t = clone as Transform ?? (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static Object Instantiate(Object original) => Instantiate(original, null, false);

        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (!(original is GameObject) && !(original is Component))
            {
                // Any other kind of object, such as a Material or Texture, comes back as the same
                // instance and not a copy, unlike Unity, which clones it. Changes made to this
                // "clone" therefore show on the original.
                return original;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (Object copy in map.Values)
            {
                RemapReferences(copy, map);
            }
            if (parent != null)
            {
                clone.transform.SetParent(parent, worldPositionStays);
            }
            clone.Wake();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.mActiveSelf = source.mActiveSelf;
            go.mAwake = false;
            if (source.transform is RectTransform)
            {
                go.EnsureRectTransform();
            }
            go.transform.CopyFrom(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.mComponents)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = c.CloneFor(go);
                go.mComponents.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.mChildren)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void RemapReferences(Object copy, Dictionary<Object, Object> map)
        {
            if (!(copy is MonoBehaviour))
            {
                return;
            }
            for (Type t = copy.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields whose declared type is an Object subclass are remapped to the
                    // clone's own objects. References held in arrays, lists or nested serializable
                    // classes still point into the source hierarchy, unlike Unity, which remaps
                    // those as well.
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(copy) is Object value && map.TryGetValue(value, out Object mapped))
                    {
                        f.SetValue(copy, mapped);
                    }
                }
            }
        }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.mInstanceId = ++sNextId;
            return copy;
        }
    }
}
