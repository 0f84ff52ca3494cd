/*
 * Turns pointer input on a "mask" drag area into a floating joystick. A press moves the base
 * ("bg"), mask and knob ("circle") to the touch point, each drag updates an aim rotation and a
 * strength from 0 to 1, and a release snaps base and knob back to their startup position. InitUI
 * runs from SuperOnAwake and must come before any drag event, since it caches the rects and
 * subscribes the handlers. canTouch gates every handler and follows the component's enabled state,
 * while isTouch is set only by a press, so drags and releases without a press are ignored.
 * Listeners get results through OnMoveStart, OnMoveInfo and OnMoveEnd.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.UI.ProceduralImage;

public class HandlePanel : EffectWidget
{
	/// <summary>
	/// Shared across all instances. Each InitUI overwrites it from the "is_aim_on" preference (1
	/// gives true, anything else false), so the initializer only holds until then.
	/// </summary>
	public static bool IsInvertAim = true;

	/// <summary>
	/// Distance the pointer must travel from the base, in anchored units, before the mask jumps
	/// under the pointer for the rest of the drag.
	/// </summary>
	float minStartDragOffset = 2;

	/// <summary>
	/// When true, a drag beyond maxDistance pulls the base after the pointer; when false, the base
	/// stays put and the knob is held at maxDistance instead.
	/// </summary>
	public bool haveMaxDistance = true;
	public float maxDistance = 150;

	public ED_2Param<Quaternion, float> OnMoveInfo;
    public ED_Void OnMoveEnd;
    public ED_Void OnMoveStart;

	RectTransform Rect_BG_Rocker;
	RectTransform Rect_Mask;
	RectTransform Rect_Circle;

	Quaternion ToQuaternion;
	Vector3 aimEuler = Vector3.zero;

    Image bgImage;
    Image circleImage;

    bool canTouch = false;
    bool isTouch = false;
    Vector2 savePos;

    float aimAngle = 0;

	bool isDraging = false;

    void OnEnable (){
        canTouch = true;
    }

    void OnDisable (){
        canTouch = false;
        isTouch = false;
    }

	protected override void SuperOnAwake()
	{
		InitUI();
	}

    protected override void SuperOnStart ()
    {
    }

	void InitUI()
	{
		Rect_BG_Rocker = CandyUtils.FindComponent<RectTransform>(gameObject,"bg");
		Rect_Mask = CandyUtils.FindComponent<RectTransform>(gameObject,"mask");

        UGUIDrag dragRocker = CandyUtils.FindComponent<UGUIDrag>(gameObject, "mask");
        dragRocker.Event_PointerDown += OnRockerPointerDown;
        dragRocker.Event_Draging += OnRockerDraging;
        dragRocker.Event_DragEnd += OnRockerDragEnd;

        bgImage = Rect_BG_Rocker.GetComponent<Image>();
        
        Rect_Circle = CandyUtils.FindComponent<RectTransform>(gameObject,"circle");
        circleImage = CandyUtils.FindComponent<Image>(gameObject,"circle");

		IsInvertAim = PlayerPrefs.GetInt("is_aim_on", 0) == 1;
        // Rest position of the base, captured once; both a release and CancelTouch return the base
        // and knob here.
        savePos = Rect_BG_Rocker.anchoredPosition;
	}

	void OnRockerPointerDown( RectTransform dragRect, Vector2 RectPosition)
	{
        if(!canTouch)
            return;
        Rect_BG_Rocker.anchoredPosition = RectPosition;
		Rect_Mask.anchoredPosition = RectPosition;
		Rect_Circle.anchoredPosition = RectPosition;

        if(OnMoveStart != null)
            OnMoveStart();

        isTouch = true;
	}

    void OnRockerDraging(RectTransform dragRect, Vector2 RectPosition)
    {
        if(!canTouch)
            return;
        if(!isTouch)
            return;

        if(!isDraging && Vector2.Distance(Rect_BG_Rocker.anchoredPosition, RectPosition) >= minStartDragOffset)
        {
            Rect_Mask.anchoredPosition = RectPosition;
            Rect_Circle.anchoredPosition = RectPosition;

            isDraging = true;
        }

        var m_Pos = Rect_Mask.anchoredPosition;

		// The angle is taken around the base, from a point one unit above it to dragRect's
		// position rather than the raw pointer position.
		aimAngle = UGUITools.GetAngleMin(Rect_BG_Rocker.anchoredPosition + Vector2.up,
                                        Rect_BG_Rocker.anchoredPosition,
                                        dragRect.anchoredPosition);

        // Inverted aim adds half a turn, so the rotation points opposite the drag direction.
        aimEuler.z = (IsInvertAim ? 180f : 0f) + aimAngle;
        ToQuaternion = Quaternion.Euler(aimEuler);
        Rect_Circle.anchoredPosition = RectPosition;
        if(haveMaxDistance && Vector2.Distance(Rect_BG_Rocker.anchoredPosition, RectPosition) > maxDistance)
        {
            var pos = Rect_BG_Rocker.anchoredPosition;
            // Example: with the base at (0,0), the pointer at (200,0) and maxDistance 150, the
            // clamped offset is (150,0), so the base moves to (50,0), 150 units behind the
            // pointer.
            Rect_BG_Rocker.anchoredPosition = RectPosition - Vector2.ClampMagnitude(RectPosition-pos, maxDistance);
        }
        if(!haveMaxDistance && Vector2.Distance(Rect_BG_Rocker.anchoredPosition, RectPosition) > maxDistance)
        {
            // Same limit without moving the base: with the base at (0,0) and the pointer at
            // (200,0), the knob is placed at (150,0).
            Rect_Circle.anchoredPosition = Rect_BG_Rocker.anchoredPosition + Vector2.ClampMagnitude(RectPosition-Rect_BG_Rocker.anchoredPosition, maxDistance);
        }
        // Strength is the knob's distance divided by maxDistance. It is exactly 1 once the limit
        // applies, and 75 units out gives 0.5.
        var lenScale = Vector2.Distance(Rect_BG_Rocker.anchoredPosition, Rect_Circle.anchoredPosition) / maxDistance;
        var dir = (Rect_Circle.anchoredPosition - Rect_BG_Rocker.anchoredPosition).normalized;

        if(OnMoveInfo != null)
            OnMoveInfo(ToQuaternion, lenScale);
    }

	void OnRockerDragEnd( RectTransform dragRect, Vector2 RectPosition)
	{
        if(!canTouch)
            return;

        if(!isTouch)
            return;
        
        isDraging = false;
        isTouch = false;

        if(OnMoveEnd != null)
            OnMoveEnd();

		Rect_Circle.anchoredPosition = savePos;
        Rect_BG_Rocker.anchoredPosition = savePos;
	}

    /// <summary>
    /// Resets the drag state and positions like a release, but without raising OnMoveEnd, so
    /// listeners are not told the move stopped.
    /// </summary>
    public void CancelTouch()
    {
        isTouch = false;
        isDraging = false;
        Rect_Circle.anchoredPosition = savePos;
        Rect_BG_Rocker.anchoredPosition = savePos;
    }

	void Update()
    {

    }
}
