/*
 * Moving wall that patrols the local positions of its numbered WayPoint children. Awake collects
 * them in order and places small marker prefabs along each segment of the route. Start then begins
 * a self-chaining DOTween sequence that moves MoveWall at moveSpeed to the next point and waits
 * there for waitTime. In Loop mode it cycles back to the first point; in PingPong mode it turns
 * back at either end.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Ease = DG.Tweening.Ease;
using System;

public class Prohibit : ItemBase
{
    public enum LoopType
    {
        PingPong,
        Loop,
    }

    /// <summary>
    /// Read in Awake to place markers, so changing it later leaves the markers drawn for the old
    /// mode.
    /// </summary>
    public LoopType loopType = LoopType.Loop;
    public float moveSpeed = 5f;
    public float waitTime = 1f;

    private GameObject MoveWallGo;
    private List<Vector3> wayPointList;
    /// <summary>
    /// Index of the current target point; starting at 0 makes the first move begin from WayPoint
    /// (1).
    /// </summary>
    private int currentPointNo;
    /// <summary>
    /// Either +1 or -1 in PingPong mode; it flips when the next step would leave the list.
    /// </summary>
    private int pingPongStep = 1;

    protected override void Awake()
    {
        base.Awake();

        MoveWallGo = CandyUtils.FindGameObject(this.gameObject, "MoveWall");

        wayPointList = new List<Vector3>();
        // Numbering starts at 1, and a gap ends the scan, so WayPoint (4) is ignored if WayPoint
        // (3) is missing; at most 20 are read.
        for (int i = 1; i <= 20; i++)
        {
            var wayPointGo = CandyUtils.FindGameObject(this.gameObject, string.Format("WayPoint ({0})", i));
            if (!wayPointGo)
            {
                break;
            }
            wayPointList.Add(wayPointGo.transform.localPosition);

        }

        CreateSmallPoint();
    }

    void CreateSmallPoint()
    {
        for (int i = 0; i <= wayPointList.Count - 1; i++)
        {
            // A PingPong route doesn't close, so the segment from the last point back to the first
            // gets no markers.
            if (i == wayPointList.Count - 1 && loopType == LoopType.PingPong)
            {
                break;
            }

            Vector3 firstPoint;
            Vector3 nextPoint;
            if (i == wayPointList.Count - 1)
            {
                firstPoint = wayPointList[i];
                nextPoint = wayPointList[0];
            }
            else
            {
                firstPoint = wayPointList[i];
                nextPoint = wayPointList[i+1];
            }
            float dis = (nextPoint - firstPoint).magnitude;
            Vector3 dir = (nextPoint - firstPoint).normalized;
            // One marker per whole unit, with neither end point included. Distance 3.5 rounds up
            // to 4, giving 3 markers spaced 0.875 apart. Duplicate points at distance 0 get none.
            int pointerNum = Mathf.CeilToInt(dis) - 1;
            float pointerInterval = dis / Mathf.CeilToInt(dis);
            for (int pointerNo = 1; pointerNo <= pointerNum; pointerNo++)
            {
                Vector3 newSmallPosition = (firstPoint + dir * pointerNo * pointerInterval);
                var go = CandyUtils.InstantiatePrefab("Entities/Prefabs/object/Prohibit_smallPoint", this.gameObject);
                go.name = "smallPoint";
                go.transform.localPosition = newSmallPosition;
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        // Moves start from wayPointList[0]; with no WayPoint children the list is empty and that
        // index throws.
        MoveToNextPoint();
    }

    //------------------------------------------------------------------------------
    //
    // Move to
    //
    //------------------------------------------------------------------------------

    void MoveToNextPoint()
    {
        Vector3 fromPosition = wayPointList[currentPointNo];
        Vector3 toPosition = Vector3.zero;
        // Loop goes from the last point back to the first; PingPong turns back at either end.
        if (loopType == LoopType.Loop)
        {
            currentPointNo++;
            if (currentPointNo >= wayPointList.Count)
            {
                currentPointNo = 0;
            }
            toPosition = wayPointList[currentPointNo];
        }
        else
        {
            // With 3 points the order is 0→1→2. At 2 the next step would be out of range, so the
            // step flips and it runs 2→1→0, then flips again at 0.
            if (currentPointNo + pingPongStep < 0 || currentPointNo + pingPongStep >= wayPointList.Count)
            {
                pingPongStep = -pingPongStep;
            }
            // With a single point both directions leave the list, so the clamp keeps the index at
            // 0 and the wall stays put.
            currentPointNo = Mathf.Clamp(currentPointNo + pingPongStep, 0, wayPointList.Count - 1);
            toPosition = wayPointList[currentPointNo];
        }

        // Duration is distance over speed, so 10 units at speed 5 takes 2 s and speed is the same
        // on every segment.
        float duringTime = Vector3.Distance(fromPosition, toPosition) / moveSpeed;
        var seq = DOTween.Sequence();
        // Waypoints are local positions under this object, so DOLocalMove matches them when
        // MoveWall is a direct child.
        seq.Append(MoveWallGo.transform.DOLocalMove(toPosition, duringTime).SetEase(Ease.Linear));
        seq.AppendInterval(waitTime);
        // Chains itself to keep the patrol running without end; the id lets OnDestroy stop it.
        seq.OnComplete(MoveToNextPoint).SetId(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        DOTween.Kill(this);
    }
}
