/*
 * Base scene MonoBehaviour that advances a LiteFSM each frame; SwitchSceneMode requests the state
 * named after the proxy type.
 */
using UnityEngine;
using MT;

public class SceneBase : MonoBehaviour {
    private LiteFSM mSceneModeFSM = new LiteFSM();

    protected virtual void Awake() {}

    protected virtual void Start() {}

	protected virtual void Update(){
        mSceneModeFSM.Update(Time.deltaTime);
    }

    protected virtual void OnDestroy() {}

    public void SwitchSceneMode<MODEPROXY>() { mSceneModeFSM.NextState = typeof(MODEPROXY).Name; }
}
