/*
 * Launch cannon item. A Ball entering its trigger is handed to the ball's BallControl.TouchCannon,
 * and the shot animation plays for any trigger contact. StartShake and EndShake turn the
 * NormalCamera's Perlin noise on with the CannonFireNoise profile, then off again with the profile
 * cleared.
 */
using Cinemachine;
using UnityEngine;

public class Cannon : ItemBase
{
    private CinemachineVirtualCamera mNormalCamera;
    private CinemachineBasicMultiChannelPerlin mNormalNoise;

    protected override void Awake()
    {
        mNormalCamera = CandyUtils.FindGameObject("Camera", "NormalCamera").GetComponent<CinemachineVirtualCamera>();
        mNormalNoise = mNormalCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    private void Shoot()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Ball")
        {
            // GetComponentInParent finds BallControl on the collider's object or on one of its
            // parents.
            collision.GetComponentInParent<BallControl>().TouchCannon(this);
        }
        this.transform.GetComponent<Animator>().Play("cannon@shot");
    }

    void StartShake()
    {
        mNormalNoise.m_NoiseProfile = Resources.Load<NoiseSettings>("Camera/CannonFireNoise");
        mNormalNoise.enabled = true;
    }

    void EndShake()
    {
        mNormalNoise.m_NoiseProfile = null;
        mNormalNoise.enabled = false;
    }
}
