/*
 * Serializable value type that holds firing timings, a bullet count and a bullet angle.
 */
using UnityEngine;
[System.Serializable]
public struct FireProperty
{
    public float FireLastTime;
    public float FireIntervelTime;
    public int FireBulletNum;
    public float FireBulletAngle;
    public float FireWaitTime;
}
