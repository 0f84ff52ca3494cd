/*
 * Shows a random finish caption, one of text_01 to text_05 because Random.Range's integer upper
 * bound is exclusive, sized to its sprite. The widget destroys itself when its animation fires the
 * event callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SuccessText : EffectWidget
{
    private AnimationEventCallback animationCallback;
    private Image image;
    protected override void SuperOnAwake()
    {
        image = CandyUtils.FindGameObject(gameObject, "Image").GetComponent<Image>();
        image.sprite = Resources.Load("UI/Textures/Finish/Text/text_0" + Random.Range(1, 6), typeof(Sprite)) as Sprite;
        image.SetNativeSize();
        //动画事件
        animationCallback = gameObject.GetComponent<AnimationEventCallback>();
        animationCallback.onAnimationEventCallback += () =>
        {
            DirectDestroy();
        };
    }

    protected override void SuperOnStart()
    {

    }
}
