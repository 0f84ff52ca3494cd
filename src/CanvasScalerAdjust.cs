/*
 * When the component wakes, also in the editor, it sizes the canvas's orthographic world camera so
 * at least MinWidth by MinHeight canvas units stay visible, then sets the canvas size to the whole
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 最小宽高，自适应
/// </summary>

[ExecuteInEditMode]
public class CanvasScalerAdjust : MonoBehaviour
{
    public float Scale = 0.01f;//不要修改里面的值，如需缩放请通过修改这个参数来实现
    public float MinWidth = 768;
    public float MinHeight = 1280;
    void ResetCamera()
    {

        //获取最小宽高，自适应
        Camera cam = GetComponent<Canvas>().worldCamera;
        //锚点还原
        transform.localScale = Vector3.one * Scale;
 
        Vector2 size =
            cam.ViewportToWorldPoint(new Vector2(1, 1)) -
            cam.ViewportToWorldPoint(new Vector2(0, 0));

        size /= cam.orthographicSize * Scale;

        // The larger ratio fits both minimums; at aspect 0.5 and Scale 0.01, size is (100, 200),
        // giving max(7.68, 6.4) = 7.68 and a 768 by 1536 canvas.
        cam.orthographicSize = Mathf.Max(MinWidth / size.x, MinHeight / size.y);

        size =
            cam.ViewportToWorldPoint(new Vector2(1, 1)) -
            cam.ViewportToWorldPoint(new Vector2(0, 0));

        size /= Scale;
        size.x = (int)(size.x + 0.5f);
        size.y = (int)(size.y + 0.5f);

        GetComponent<RectTransform>().sizeDelta = size;
    }

    private void Awake()
    {
        ResetCamera();
    }
}
