/// <summary>
/// Serializable value type that holds a tower's rotation time, rotation angle and wait time.
/// </summary>
[System.Serializable]
public struct TowerProperty
{
    public float TowerRotateTime;
    public float TowerRotateAngle;
    public float TowerWaitTime;
}
