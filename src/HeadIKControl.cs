/*
 * Turns the head toward lookObj during the animator's IK pass, fading the look-at weight in over
 * time while ikActive is set.
 */
using UnityEngine;

public class HeadIKControl : MonoBehaviour
{
    protected Animator animator;
    public bool ikActive = false;                   // IK 활성화 or 비활성화
    public Transform lookObj = null;               // 시선이 바라볼 오브젝트
    public float lookSpeed = 2f;
    private float lookWeight = 0f;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    void OnAnimatorIK()
    {
        // 시선 바라보기
        if (animator && ikActive)
        {
            if (lookObj != null)
            {
                // Weight grows by lookSpeed per second and stops at 1, so lookSpeed 2 reaches full
                // weight after 0.5 s; it is never lowered, so a later target starts at the kept
                // weight.
                lookWeight += Time.deltaTime * lookSpeed;
                if (lookWeight > 1)
                {
                    lookWeight = 1;
                }
                animator.SetLookAtWeight(lookWeight);
                animator.SetLookAtPosition(lookObj.position);
            }
        }
    }
}
