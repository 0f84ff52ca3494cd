/*
 * Short-lived text popup. SetText fills its flyText label, and when its AnimationEventCallback
 * fires, the panel destroys itself, so a single animation event ends its life.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyTipPanel : EffectWidget
{
    private AnimationEventCallback animationCallback;
    private Text flyText;

    protected override void SuperOnAwake()
    {
        flyText = CandyUtils.FindGameObject(gameObject, "FlyTextUI:flyText").GetComponent<Text>();
        animationCallback = gameObject.GetComponent<AnimationEventCallback>();
        
        animationCallback.onAnimationEventCallback += () =>
        {
            DirectDestroy();
        }; 
    }

    protected override void SuperOnStart()
    {
    }

    public void SetText(string text)
    {
        flyText.text = text;
    }
}
