/*
 * Tilts the character about its local x axis from the ball's vertical motion each frame: -20 while
 * rising, 40 while falling, and 0 for flat motion or a still ball. Only the x Euler angle is
 * written; y and z keep their current values.
 */
using UnityEngine;

public class PeopleRotate : MonoBehaviour
{
    public Rigidbody2D ballRigid;
    private float velocity;

    private Vector3 currentEuler = Vector3.zero;
    private Vector3 toEuler = Vector3.zero;
    private Vector3 realToEuler = Vector3.zero;
    private float toAngleX;

    private float speed;

    private void Start()
    {
    }

    private void Update()
    {
        toEuler.x = ballRigid.velocity.normalized.y;
        toEuler.y = -ballRigid.velocity.normalized.x;
        velocity = ballRigid.velocity.magnitude;
        //머리 방향 좌표
        if (ballRigid.velocity.normalized.y > 0)
        {
            toAngleX = -20f;
        }
        else if (ballRigid.velocity.normalized.y < 0)
        {
            toAngleX = 40f;
        }
        else
        {
            toAngleX = 0f;
        }
        // A stopped ball resets the tilt to 0; a purely horizontal move also gets 0 through the
        // else branch above.
        if (velocity != 0)
        {
            currentEuler = this.transform.localEulerAngles;
            realToEuler = toEuler * ballRigid.velocity.magnitude * 30 * Time.fixedDeltaTime;
            currentEuler.x = toAngleX;
            this.transform.localEulerAngles = currentEuler;
        }
        else
        {
            currentEuler = this.transform.localEulerAngles;
            currentEuler.x = 0;
            this.transform.localEulerAngles = currentEuler;
        }
    }
}
