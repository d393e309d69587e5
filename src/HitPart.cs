/*
 * Marks a collider with the body part it belongs to and a radgoll_ID.
 */
using UnityEngine;

public class HitPart : MonoBehaviour
{
    public enum Parts
    {
        None = -1,
        Hips, Body, Shoulder, Elbow, Head, UpperLeg, LowerLeg
    }

    [Header("부위")]
    public Parts part;
    [Header("레그돌 상태 아이디")]
    public int radgoll_ID;
}
