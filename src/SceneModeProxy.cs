/*
 * Base for scene mode components bound to a SceneBase subclass through Main; IsRunning is true
 * after OnModeEnter, false after Initialize or OnModeExit.
 */
using UnityEngine;
using MT;

    public class SceneModeProxy<T> : MonoBehaviour where T : SceneBase {
        public T Main { get; set; }

        public bool IsRunning { get; private set; }

        public virtual void Initialize() { IsRunning = false; }

        public virtual void OnModeEnter(LiteFSMState fsm) { IsRunning = true; }

        public virtual void OnModeUpdate(LiteFSMState fsm) {}

        public virtual void OnModeExit(LiteFSMState fsm) { IsRunning = false; }
    }
