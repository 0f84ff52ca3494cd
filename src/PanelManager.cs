using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Static helpers for building panels from prefabs.
/// </summary>
public class PanelManager : MonoBehaviour {
	
	
	/// <summary>
	/// The enum mixes in-animations and out-animations. Create only handles CutScreen and the three
	/// in-animation values. Any other value leaves the panel static.
	/// </summary>
	public enum CloseType {
		None,
		CutScreen,
		MoveInForUp,
		MoveInForDown,
		MoveOutToDownAndDestroy,
		MoveOutToUpAndDestroy,
		FadeIn,
	}
	
	/// <summary>
	/// 创建面板。
	/// </summary>
	/// <typeparam name="T"> 需要继承 EffectWidget 类 </typeparam>
	/// <param name="path"> 资源路径 </param>
	/// <param name="parent"> 父组件 </param>
	/// <param name="callback"> 加载完成回调 </param>
	/// <param name="type"> 弹窗动画方式 默认为无 </param>
	/// <param name="duration"> 动画时间 默认为 0.9f </param>
	/// <param name="ease"> 动画缓动效果 默认为  <see cref="Ease.InOutSine"/> </param>
	/// <param name="tweencallback"> 动画执行后回调 </param>
	/// <param name="delay"> 延迟调用 </param>
	public static T Create<T>( string path, GameObject parent , ED_1Param<T> callback = null, CloseType type = CloseType.None, float duration = 0.9f, Ease ease = Ease.InOutSine, ED_1Param<T> tweencallback = null, float delay = 0 ) where T : EffectWidget {
		// Adding T triggers Awake, and therefore SuperOnAwake, before the callback runs.
		GameObject panel = CandyUtils.InstantiatePrefab(path, parent);
		T ret = panel.AddComponent<T>();
		if ( callback != null ) {
			// The callback runs before the entry animation starts, so text and other content are
			// set while the panel is still hidden.
			callback( ret );
		}
		switch ( type ) {
			case CloseType.CutScreen:
				// The cut-screen entry always waits 0.6 s and ignores the delay argument.
				ret.BlankCutScreenIn<T>(duration, ease, tweencallback, 0.6f );
				break;
			
			case CloseType.MoveInForUp:
				ret.MoveInForUp( duration, ease, tweencallback, delay );
				break;
			
			case CloseType.MoveInForDown:
				ret.MoveInForDown( duration, ease, tweencallback, delay );
				break;
			
			case CloseType.FadeIn:
				ret.FadeIn( duration, ease, tweencallback, delay );
				break;
			
			default:
				break;
		}
		return ret;
	}
	
	public static void LoadScene( string sceneName ) {
    	SceneManager.LoadScene( sceneName );
	}
}
