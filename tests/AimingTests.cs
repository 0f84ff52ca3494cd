using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class AimingTests : GameTest
{
    [Fact]
    public void ReleasingTheStickEndsTheTouchOnceWithOrWithoutADrag()
    {
        // The stick as the game builds it: "bg", "mask" with UGUIDrag and "circle" under it, and the scene's Canvas.
        new GameObject("Canvas").AddComponent<RectTransform>();
        GameObject stick = new GameObject("HandlePanel");
        new GameObject("bg").AddComponent<RectTransform>().SetParent(stick.transform);
        GameObject mask = new GameObject("mask");
        mask.AddComponent<RectTransform>().SetParent(stick.transform);
        UGUIDrag drag = mask.AddComponent<UGUIDrag>();
        new GameObject("circle").AddComponent<Image>().transform.SetParent(stick.transform);
        int ended = 0;
        stick.AddComponent<HandlePanel>().OnMoveEnd += () => ended++;

        // A tap: down and up with no drag.
        drag.OnPointerDown(new PointerEventData { position = new Vector2(10, 10) });
        drag.OnPointerUp(new PointerEventData { position = new Vector2(10, 10) });
        Assert.Equal(1, ended);

        drag.OnPointerDown(new PointerEventData { position = new Vector2(10, 10) });
        drag.OnDrag(new PointerEventData { position = new Vector2(80, 40) });
        drag.OnPointerUp(new PointerEventData { position = new Vector2(80, 40) });
        Assert.Equal(2, ended);
    }
}
