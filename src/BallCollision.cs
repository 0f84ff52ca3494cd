/*
 * Passes the 2D trigger enter, trigger exit and collision enter callbacks on its object to the
 * assigned BallControl, which does all the handling.
 */
using UnityEngine;

public class BallCollision : MonoBehaviour
{
    public BallControl ballControl;

    void OnTriggerEnter2D(Collider2D collision)
    {
        ballControl.BallOnTriggerEnter2D(collision);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {

        ballControl.BallOnTriggerExit2D(collision);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        ballControl.BallOnCollisionEnter2D(collision);
    }
}
