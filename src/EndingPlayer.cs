/*
 * Animates the ending character: 8 seconds after Start it sets Turn. Near the end of the turn
 * clip, at 95% or more of normalizedTime, Update stores the facing and reapplies it during the
 * first tenth of WalkForward, so the walk continues in the turned direction. WalkA, an animation
 * event, restores that facing and starts walking 0.8 seconds later.
 */
using System.Collections;
using UnityEngine;

public class EndingPlayer : MonoBehaviour
{
    private Quaternion lastRotation;

    private Animator anim;

    // Start is called before the first frame update
    private void Start()
    {
        anim = GetComponent<Animator>();
        StartCoroutine("TurnA");
    }

    // Update is called once per frame
    private void Update()
    {
        AnimatorStateInfo currentAnimatorStateInfo = anim.GetCurrentAnimatorStateInfo(0);
        if (currentAnimatorStateInfo.IsName("Mvm_Idle_A_TurnR_180") && currentAnimatorStateInfo.normalizedTime >= 0.95f
        )
        {
            lastRotation = transform.rotation;
        }

        if (currentAnimatorStateInfo.IsName("WalkForward") && currentAnimatorStateInfo.normalizedTime < 0.1f)
        {
            transform.rotation = lastRotation;
        }
    }

    private IEnumerator TurnA()
    {
        yield return new WaitForSeconds(8f);
        anim.SetBool("Turn", true);
    }

    public void WalkA()
    {
        transform.rotation = lastRotation;
        Invoke("WalkB", 0.8f);
    }

    private void WalkB()
    {
        anim.SetBool("Walk", true);
    }

    public void FootP()
    {
    }
}
