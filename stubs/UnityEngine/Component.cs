// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of the lifecycle,
// coroutines (yield null, WaitForSeconds, WaitUntil, nested IEnumerator, Coroutine, WWW) and Invoke, all
// driven by EngineHost's player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Components reach everything through mGameObject, and each lookup forwards to it.
    /// StartCoroutine registers the routine with EngineHost and runs it to its first yield at once.
    /// Coroutine keeps nested enumerators on a stack, so an inner routine runs inside its caller.
    /// Ready decides whether a paused routine may step again: never twice in one frame, and
    /// otherwise only once its yielded value is done (seconds of scaled time, another coroutine, a
    /// WWW or a custom instruction). CloneFor copies shallowly and clears mAwoken and mStarted, so
    /// a clone gets its own Awake.
    /// </summary>
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject.transform;
        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }
        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public Component GetComponent(Type type) => mGameObject.GetComponent(type);
        public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => mGameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => mGameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();

        internal virtual Component CloneFor(GameObject go)
        {
            Component copy = (Component)CloneShallow();
            copy.mGameObject = go;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (this is MonoBehaviour b && b.mAwoken && gameObject.activeInHierarchy)
                {
                    EngineHost.SendMessage(b, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => mEnabled && !mDestroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        /// <summary>Awake once, then OnEnable when enabled: what Unity runs when the object becomes active.</summary>
        internal void Activate()
        {
            if (!mAwoken)
            {
                mAwoken = true;
                EngineHost.SendMessage(this, "Awake");
            }
            if (enabled && !mDestroyed && gameObject.activeInHierarchy)
            {
                EngineHost.SendMessage(this, "OnEnable");
            }
        }

        internal override Component CloneFor(GameObject go)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneFor(go);
            copy.mAwoken = false;
            copy.mStarted = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            EngineHost.AddCoroutine(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time);

        public void CancelInvoke() => EngineHost.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);
    }

    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> mPredicate;

        public WaitUntil(Func<bool> predicate) { mPredicate = predicate; }

        public override bool keepWaiting => !mPredicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        object mWaitFor;
        float mResumeAt;
        int mStepFrame;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mStack.Push(routine);
        }

        internal void Stop() => mDone = true;

        internal bool Ready
        {
            get
            {
                if (mStepFrame == Time.frameCount)
                {
                    return false;
                }
                switch (mWaitFor)
                {
                    case WaitForSeconds _:
                        return Time.time >= mResumeAt;
                    case Coroutine other:
                        return other.mDone;
                    case WWW www:
                        return www.isDone;
                    case CustomYieldInstruction custom:
                        return !custom.keepWaiting;
                    default:
                        return true;
                }
            }
        }

        /// <summary>Runs the routine up to its next yield; a nested IEnumerator runs at once, as in Unity.</summary>
        internal void Step()
        {
            mStepFrame = Time.frameCount;
            while (mStack.Count > 0 && !mDone)
            {
                IEnumerator top = mStack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved)
                {
                    mStack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    mStack.Push(nested);
                    continue;
                }
                mWaitFor = current;
                if (current is WaitForSeconds wait)
                {
                    mResumeAt = Time.time + wait.mSeconds;
                }
                return;
            }
            mDone = true;
        }
    }
}
