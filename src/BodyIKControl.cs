/*
 * Rotates the chest bone during the animator's IK pass so the upper body follows the main camera's
 * rotation, while ikActive is set and an Animator was found in Start.
 */
using UnityEngine;

public class BodyIKControl : MonoBehaviour
{
    protected Animator animator;
    protected Transform chest;
    public bool ikActive = false;                   // IK 활성화 or 비활성화
    public float slerpValue = 20f;
    public bool forward = true;

    private void Start()
    {
        animator = GetComponent<Animator>();
        chest = animator.GetBoneTransform(HumanBodyBones.Chest);
    }

    void OnAnimatorIK()
    {
        if (animator && ikActive)
        {
            // With forward set, each Euler axis is the object's angle plus the camera's, e.g.
            // object yaw 30 and camera yaw 45 give 75; otherwise only yaw is set, as camera minus
            // object, 45 - 30 = 15.
            Vector3 bodyEulerAngle = Vector3.zero;
            if (forward)
            {
                // 몸 body
                bodyEulerAngle.y = transform.rotation.eulerAngles.y + Camera.main.transform.rotation.eulerAngles.y;
                bodyEulerAngle.x = transform.rotation.eulerAngles.x + Camera.main.transform.rotation.eulerAngles.x;
                bodyEulerAngle.z = transform.rotation.eulerAngles.z + Camera.main.transform.rotation.eulerAngles.z;
            }
            else
            {
                bodyEulerAngle.y = Camera.main.transform.rotation.eulerAngles.y - transform.rotation.eulerAngles.y;
            }

            animator.SetBoneLocalRotation(HumanBodyBones.Chest, Quaternion.Euler(bodyEulerAngle));
        }
    }
}
