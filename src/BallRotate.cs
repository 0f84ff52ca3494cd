using UnityEngine;

public class BallRotate : MonoBehaviour
{

    public Rigidbody2D ballRigid;

    private Vector3 toEular = Vector3.zero;
    private float velocity;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spins the 3D ball about the axis perpendicular to its velocity, at a rate proportional
        // to speed.
        toEular.x = ballRigid.velocity.normalized.y;
        toEular.y = -ballRigid.velocity.normalized.x;
        velocity = ballRigid.velocity.magnitude;
        if (velocity != 0 && ballRigid.simulated)
        {
            // Scaled by the frame's length, so the spin speed follows the ball's speed and not the
            // frame rate.
            transform.Rotate(toEular * ballRigid.velocity.magnitude * 120 * Time.deltaTime, Space.World);
        }
    }
}
