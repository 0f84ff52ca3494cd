/*
 * Drives the aim stick and the ball through pointer events and frames on hand-built objects.
 * BuildStick and BuildBall create the named children and components that HandlePanel and
 * BallControl look up, so those names and types have to match the lookups. The stick test counts
 * OnMoveEnd calls. The ball test checks the speed cap and slowdown, and that the touch tutorial's
 * trigger stops the ball until a held drag finishes the tutorial.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class AimingTests : GameTest
{
    /// <summary>The stick as the game builds it under the scene's Canvas: "bg", "mask" with UGUIDrag and "circle".</summary>
    static UGUIDrag BuildStick()
    {
        GameObject stick = Child(new GameObject("Canvas", typeof(RectTransform)), "HandlePanel");
        Child(stick, "bg", typeof(RectTransform));
        UGUIDrag drag = Child(stick, "mask", typeof(RectTransform), typeof(UGUIDrag)).GetComponent<UGUIDrag>();
        Child(stick, "circle", typeof(Image));
        // HandlePanel is added after its children exist, so they are there when it wakes.
        stick.AddComponent<HandlePanel>();
        return drag;
    }

    [Fact]
    public void ReleasingTheStickEndsTheTouchOnceWithOrWithoutADrag()
    {
        UGUIDrag drag = BuildStick();
        int ended = 0;
        GameObject.Find("HandlePanel").GetComponent<HandlePanel>().OnMoveEnd += () => ended++;

        // A tap: down and up with no drag.
        drag.OnPointerDown(new PointerEventData { position = new Vector2(10, 10) });
        drag.OnPointerUp(new PointerEventData { position = new Vector2(10, 10) });
        // A tap with no drag still ends the touch exactly once.
        Assert.Equal(1, ended);

        drag.OnPointerDown(new PointerEventData { position = new Vector2(10, 10) });
        drag.OnDrag(new PointerEventData { position = new Vector2(80, 40) });
        drag.OnPointerUp(new PointerEventData { position = new Vector2(80, 40) });
        Assert.Equal(2, ended);
    }

    /// <summary>The ball with the parts it looks up: its children, the skill follower and both cameras.</summary>
    static BallControl BuildBall()
    {
        // The skill follower with its shield child, which the ball finds by name.
        Child(new GameObject("SkillBallFollow", typeof(SkillFollow)), "SkillShield", typeof(ShieldFollow));
        GameObject camera = new GameObject("Camera");
        foreach (string name in new[] { "BombCamera", "NormalCamera" })
        {
            // Both virtual cameras under one Camera object.
            Child(camera, name, typeof(CinemachineVirtualCamera));
        }
        GameObject ball = new GameObject("Ball", typeof(Rigidbody2D), typeof(Animator));
        // One child is named after the current ball's item template.
        string skin = ItemTemplate.Tem("ball:" + GameManager.Instance.GetCurrentBallNo()).name;
        foreach (string name in new[] { "ballSprite", "line2", "peopleLayer", "ball3DLayer", "hint", skin })
        {
            Child(ball, name);
        }
        Child(ball, "Trail", typeof(TrailRenderer));
        Child(ball, "shield", typeof(ShieldObject));
        GameObject aimLine = Child(ball, "AimLine");
        foreach (string name in new[] { "dot1", "dot2", "dot3", "lastDot" })
        {
            // Each dot and its ring child get a SpriteRenderer.
            Child(Child(aimLine, name, typeof(SpriteRenderer)), "ring", typeof(SpriteRenderer));
        }
        // BallControl is added last, after every child it looks up exists.
        return ball.AddComponent<BallControl>();
    }

    [Fact]
    public void TheBallSlowsToItsCapAndMovesOnAfterTheTouchTutorial()
    {
        Start();
        // Sub level 2 of big level 1, where the touch tutorial plays.
        GameManager.Instance.SetCurrentLevelToNext();
        GameManager.Instance.SetLevelTargetNum(1);
        // The tutorial prefab gets an Animator and a Tutorial so its animation state can be read
        // at the end.
        GameObject tutorial = Resources.Load<GameObject>("UI/Prefabs/tutorial2");
        tutorial.AddComponent<Animator>();
        tutorial.AddComponent<Tutorial>();
        UGUIDrag drag = BuildStick();
        BallControl ball = BuildBall();
        // One frame lets the new components wake and start.
        EngineHost.RunFrame(0.1f);

        // A cannon shot at 45 is capped at 30 and slows by 10 a second.
        ball.ballRigid.velocity = new Vector2(45, 0);
        EngineHost.RunFrame(0.1f);
        // Worked number: 45 is capped to 30, then 0.1 s at 10 a second takes 1 off, leaving 29.
        Assert.Equal(29f, ball.ballRigid.velocity.x, 3);

        // Leaving the tutorial area stops the ball until a held drag finishes the tutorial.
        Collider2D trigger = new GameObject("tutorial2Trigger").AddComponent<BoxCollider2D>();
        // Enter and then exit on tutorial2Trigger; the exit is what stops the ball.
        ball.BallOnTriggerEnter2D(trigger);
        ball.BallOnTriggerExit2D(trigger);
        Assert.Equal(Vector2.zero, ball.ballRigid.velocity);
        drag.OnPointerDown(new PointerEventData { position = new Vector2(10, 10) });
        drag.OnDrag(new PointerEventData { position = new Vector2(10, 80) });
        // The drag is held for 0.3 s of game time before release.
        EngineHost.RunFrame(0.3f);
        drag.OnPointerUp(new PointerEventData { position = new Vector2(10, 80) });
        // The tutorial's animator is in its out state, so the tutorial has ended.
        Assert.Equal("tutorial@out", Object.FindObjectOfType<Tutorial>().GetComponent<Animator>().currentState);

        ball.ballRigid.velocity = new Vector2(45, 0);
        EngineHost.RunFrame(0.1f);
        // After the tutorial the same shot is capped and slowed again instead of stopped.
        Assert.Equal(29f, ball.ballRigid.velocity.x, 3);
    }
}
