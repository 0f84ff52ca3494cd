using UnityEngine;

/// <summary>
/// Passes an animation event on to code: the clip's event calls OnAnimationEvent, which raises
/// onAnimationEventCallback.
/// </summary>
public class AnimationEventCallback : MonoBehaviour
{
    public ED_Void onAnimationEventCallback;

    public void OnAnimationEvent()
    {
        if (onAnimationEventCallback != null)
        {
            onAnimationEventCallback();
        }
    }
}
