/*
 * Sets the isShow animation flag at random intervals between minTime and maxTime seconds.
 */
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
    public float minTime = 3.0f;
    public float maxTime = 10.0f;

    private float curTime;
    private Animator anim;
    void Start()
    {
        anim = GetComponent<Animator>();
        anim.SetBool("isShow", false);
        curTime = Random.Range(minTime, maxTime);
    }
    void Update()
    {
        if (curTime > 0)
        {
            anim.SetBool("isShow", false);
            curTime -= Time.deltaTime;
        }
        else
        {
            // isShow stays true for only this one frame. The next Update sets it false again while
            // the new countdown runs.
            anim.SetBool("isShow", true);
            curTime = Random.Range(minTime, maxTime);
        }
    }
}
