using UnityEngine;

/// <summary>
/// UI math helpers.
/// </summary>
public class UGUITools
{
    /// <summary>
    /// The signed angle at center from (from - center) to (to - center), in degrees, -180..180,
    /// positive clockwise; e.g. from straight up to the right is 90.
    /// </summary>
    public static float GetAngleMin(Vector2 from, Vector2 center, Vector2 to)
    {
        return -Vector2.SignedAngle(from - center, to - center);
    }
}
