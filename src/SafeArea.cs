/*
 * At start, this lowers the top edge of this RectTransform by half the screen height outside the
 * safe area, less 23 pixels whenever that half is positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class SafeArea : MonoBehaviour
{
    void Start()
    {
        RectTransform _rtScreen = this.gameObject.GetComponent<RectTransform>();
        float statusbar = (Screen.height - Screen.safeArea.height) / 2;
        if (statusbar > 0)
            statusbar -= 23; //刘海屏的差异需要调整
        _rtScreen.offsetMin = new Vector2(_rtScreen.offsetMin.x, _rtScreen.offsetMin.y);
        _rtScreen.offsetMax = new Vector2(_rtScreen.offsetMax.x, _rtScreen.offsetMax.y - statusbar);
    }
}
