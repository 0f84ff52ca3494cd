/*
 * Runs a flower that disappears on its first collision or after five seconds, playing a hit or
 * hide animation. Either way, the disable step runs once: it clears the enabled flag and removes
 * the flower from the skill manager's list. Destroying a flower that is still enabled also removes
 * it, unless the application is quitting.
 */
using UnityEngine;

public class FlowerObject : MonoBehaviour
{
    private Animator mAnimator;
    private bool isEnable;

    private float lifeTime = 5;

    private void Awake()
    {
        mAnimator = gameObject.GetComponent<Animator>();

        var img = CandyUtils.FindGameObject(gameObject, "img");
        img.transform.eulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
    }

    void Start()
    {
        isEnable = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(isEnable)
        {
            DisableSelf();
            mAnimator.Play("flower@Hit");
        }
    }

    private void DisableSelf()
    {
        isEnable = false;
        Singleton<SkillManager>.Instance.flowerObjectList.Remove(this);
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (isEnable && !Singleton<SkillManager>.applicationIsQuitting)
        {
            DisableSelf();
        }
    }

    public void Hide()
    {
        if (isEnable)
        {
            DisableSelf();
            mAnimator.Play("flower@Hide");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(isEnable)
        {
            lifeTime -= Time.deltaTime;
            // With lifeTime starting at 5, this fires after five seconds, and Hide clears isEnable
            // so the countdown stops.
            if(lifeTime<0)
            {
                Hide();
            }
        }
    }
}
