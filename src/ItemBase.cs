/*
 * Base for level items. Awake subscribes to GameManager's ball-cannon start and end events and
 * finds the NormalCamera's Perlin noise component, adding one if it is absent. Subclasses override
 * the two empty hooks and DestroySelf. Subscribing in Awake and unsubscribing in OnDestroy pair
 * up, so a destroyed item isn't left in the event lists.
 */
using Cinemachine;
using UnityEngine;

public class ItemBase : MonoBehaviour
{
    private CinemachineVirtualCamera mNormalCamera;
    private CinemachineBasicMultiChannelPerlin mNormalNoise;

    protected virtual void Awake()
    {
        Singleton<GameManager>.Instance.OnBallCannonStart += OnBallCannonStart;
        Singleton<GameManager>.Instance.OnBallCannonEnd += OnBallCannonEnd;
        mNormalCamera = CandyUtils.FindGameObject("Camera", "NormalCamera").GetComponent<CinemachineVirtualCamera>();
        mNormalNoise = mNormalCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        // Adding the component when it is missing gives StartShake and EndShake a noise component
        // to toggle.
        if (!mNormalNoise)
        {
            mNormalNoise = mNormalCamera.AddCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        }
    }

    protected virtual void Start()
    { 

    }

    protected virtual void OnDestroy()
    {
        if (!Singleton<GameManager>.applicationIsQuitting)
        {
            Singleton<GameManager>.Instance.OnBallCannonStart -= OnBallCannonStart;
            Singleton<GameManager>.Instance.OnBallCannonEnd -= OnBallCannonEnd;
        }
    }

    public virtual void DestroySelf()
    {
        // Unity's null comparison is false after destruction, so repeat calls are ignored.
        if (this != null)
        {
            Destroy(this.gameObject);
        }
    }

    protected virtual void OnBallCannonStart()
    { 
    
    }

    protected virtual void OnBallCannonEnd()
    { 
    
    }

    void StartShake()
    {
        mNormalNoise.enabled = true;
        // EndShake only disables the noise and leaves this profile set.
        mNormalNoise.m_NoiseProfile = Resources.Load<NoiseSettings>("Camera/CannonFireNoise");
    }

    void EndShake()
    {
        mNormalNoise.enabled = false;
    }
}
