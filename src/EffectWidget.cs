/*
 * Base class for UI panels that supplies their enter and exit transitions. Awake caches the scene
 * Canvas's RectTransform, the panel's own CanvasGroup (adding one if missing) and the canvas's
 * CutScreen overlay, centres the panel and then calls the subclass's SuperOnAwake; Start forwards
 * to SuperOnStart. Every transition first turns off raycast blocking; entry transitions turn it
 * back on when they finish, and exit transitions end by destroying the panel. Move and fade tweens
 * use the CanvasGroup as their id and cut-screen tweens use the GameObject, so starting a
 * transition kills any running one of the same kind.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;  
using UnityEngine.UI;
public abstract class EffectWidget : MonoBehaviour {
    private RectTransform mCanvasScaler;
    private CanvasGroup mCanvasGroup;
    private CanvasGroup mCutScreen;
    protected abstract void SuperOnAwake();
    protected abstract void SuperOnStart();

    private void Awake() {
        mCanvasScaler = GameObject.Find( "Canvas" ).GetComponent<RectTransform>();
        mCanvasGroup = gameObject.GetComponent<CanvasGroup>();
        // CutScreen is looked up under the canvas, not inside this panel, so all panels under that
        // canvas drive the same overlay.
        mCutScreen = MTUtils.FindComponent<CanvasGroup>( mCanvasScaler.gameObject, "CutScreen" );
        
        if (mCanvasGroup == null) {
            mCanvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        gameObject.transform.localPosition = new Vector2(0, 0);
     
        SuperOnAwake();
    }
    
    private void Start() {
        SuperOnStart();
    }

    /**
	 * 初始化位置 0：中，1：上，-1：下
	 */
    public void PlaceToSide(int StartPos = 0) {
        // Offsets the panel by whole canvas heights: with a canvas 1920 tall, 1 puts it at y 1920
        // just above view, -1 at y -1920 below view, and 0 centres it.
        gameObject.transform.localPosition =
            new Vector2(0, StartPos * mCanvasScaler.sizeDelta.y);
    }

    /// <summary>
    /// 设置Block
    /// </summary>
    /// <param name="isOpen">是否打开</param>
    public void SetBlocksRaycasts(bool isOpen) {
        mCanvasGroup.blocksRaycasts = isOpen;
    }

    public void MoveInForUp<T>( float duration = 0.3f , Ease ease = Ease.InOutSine, ED_1Param<T> callback = null, float delay = 0 ) where T : EffectWidget {
        PlaceToSide( 1 );
        SetBlocksRaycasts(false);
        DOTween.Kill(mCanvasGroup);
        gameObject.transform.DOLocalMove( new Vector2(0, 0), duration ).SetEase(ease).OnComplete( delegate() {
            SetBlocksRaycasts( true );
            if ( callback != null ) {
                // The callback receives this cast with as, which is null if the widget's runtime
                // type is not T.
                callback( this as T );
            }
        } ).SetId( mCanvasGroup ).SetDelay( delay );
    }

    public void FadeIn<T>( float duration = 0.3f, Ease ease = Ease.InOutSine, ED_1Param<T> callback = null, float delay = 0 ) where T : EffectWidget {
        SetBlocksRaycasts(false);
        mCanvasGroup.alpha = 0;
        DOTween.Kill(mCanvasGroup);
        // SetUpdate(true) runs the fade independently of Time.timeScale, so it still plays while
        // time is scaled to zero.
        DOTween.To(() => mCanvasGroup.alpha, a => mCanvasGroup.alpha = a, 1, duration).SetId(mCanvasGroup).SetEase(ease).SetUpdate(true).OnComplete(delegate(){
            SetBlocksRaycasts(true);
            if ( callback != null ) {
                callback( this as T );
            }
        }).SetDelay( delay );
    }

    public void MoveInForDown<T>( float duration = 0.3f , Ease ease = Ease.InOutSine, ED_1Param<T> callback = null, float delay = 0 ) where T : EffectWidget {
        PlaceToSide( -1 );
        SetBlocksRaycasts(false);
        DOTween.Kill(mCanvasGroup);
        gameObject.transform.DOLocalMove( new Vector2(0, 0), duration ).SetEase(ease).OnComplete( delegate() {
            SetBlocksRaycasts( true );
            if ( callback != null ) {
                callback( this as T );
            }
        } ).SetId( mCanvasGroup ).SetDelay( delay );
    }

    public void MoveOutToUpAndDestroy( ED_Void callback = null, float duration = 0.3f, Ease ease = Ease.InOutSine, float delay = 0 ) {
        SetBlocksRaycasts(false);
        DOTween.Kill(mCanvasGroup);
        // Keeps the current x and slides up by one canvas height. The callback runs before the
        // object is destroyed.
        gameObject.transform.DOLocalMove( new Vector2(gameObject.transform.localPosition.x, mCanvasScaler.sizeDelta.y), duration ).SetEase(ease).OnComplete( delegate() {
            if ( callback != null ) {
                callback();
            }

            //销毁自己
            GameObject.Destroy(gameObject);
        } ).SetId( mCanvasGroup ).SetDelay( delay );
    }

    public void MoveOutToDownAndDestroy( ED_Void callback = null, float duration = 0.3f , Ease ease = Ease.InOutSine, float delay = 0) {
        SetBlocksRaycasts(false);
        DOTween.Kill(mCanvasGroup);
        gameObject.transform.DOLocalMove( new Vector2(gameObject.transform.localPosition.x, -mCanvasScaler.sizeDelta.y), duration ).SetEase(ease).OnComplete( delegate() {
            if ( callback != null ) {
                callback();
            }

            //销毁自己
            GameObject.Destroy(gameObject);
        } ).SetId( mCanvasGroup ).SetDelay( delay );
    }
    
    public void DirectDestroy() {
        // Unity's bool conversion is false once the object has been destroyed, so a repeated call
        // does nothing.
        if(gameObject) {
            GameObject.Destroy(gameObject);
        }
    }
    
    public void FadeOutAndDestroy( ED_Void callback = null, float duration = 0.3f , Ease ease = Ease.Linear ) {
        SetBlocksRaycasts(false);
        // Unlike FadeIn, this tween has no delay and no independent update, so it follows
        // Time.timeScale.
        mCanvasGroup.alpha = 1;
        DOTween.Kill(mCanvasGroup);
        DOTween.To(() => mCanvasGroup.alpha, a => mCanvasGroup.alpha = a, 0, duration).SetId(mCanvasGroup).SetEase(ease).OnComplete(delegate(){
            if ( callback != null ) {
                callback();
            }
      
            //销毁自己
            if (gameObject) {
                GameObject.Destroy(gameObject);
            }
            mCanvasGroup.gameObject.SetActive(true);
        });
    }

    public void BlankCutScreenDestroy( ED_Void callback = null, float duration = 0.3f, Ease ease=Ease.Linear, float delay = 0 ) {
        SetBlocksRaycasts(false);
        // Fades the shared overlay from transparent to opaque and leaves it active and opaque
        // after this panel is gone. A later BlankCutScreenIn on the next panel fades it back to 0
        // and hides it.
        mCutScreen.alpha = 0;
        mCutScreen.gameObject.SetActive( true );
        DOTween.Kill(gameObject);
        DOTween.To(() => mCutScreen.alpha, a => mCutScreen.alpha = a, 1, duration).SetId( gameObject ).SetDelay( delay ).SetEase(ease).OnComplete(delegate(){
            if ( callback != null ) {
                callback();
            }
            //销毁自己
            if (gameObject) {
                GameObject.Destroy(gameObject);
            }
        });
    }

    public void BlankCutScreenIn<T>( float duration = 0.3f, Ease ease = Ease.InOutSine, ED_1Param<T> callback = null, float delay = 0 ) where T : EffectWidget {
        SetBlocksRaycasts(false);
        mCutScreen.alpha = 1;
        DOTween.Kill(gameObject);
        DOTween.To(() => mCutScreen.alpha, a => mCutScreen.alpha = a, 0, duration).SetId( gameObject ).SetEase(ease).SetDelay( delay ).OnComplete(delegate() {
            mCutScreen.gameObject.SetActive( false );
            SetBlocksRaycasts(true);
            if ( callback!= null ) {
                callback( this as T );
            }
        });
    }
}
