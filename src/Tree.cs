/*
 * Plays the tree's entry animation after a random delay of 0.25 to 1 s, so trees placed together
 * appear at different times.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{

    private Animator mAnimator;


    private void Awake()
    {
        mAnimator = this.gameObject.GetComponent<Animator>();
    }

    private void Start()
    {
        Invoke("Show",UnityEngine.Random.Range(0.25f, 1f));
    }

    void Show()
    {
        if (this != null)
        {
            mAnimator.Play("tree@In");
        }
    }
}
