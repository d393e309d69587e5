/*
 * Item asset that adds one inspector-set animation name string, exposed read-only through
 * DanceAnimationName.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New DanceData", menuName = "Scriptables/DanceData", order = 2)]
public class DanceData : ItemData
{
    [Header("댄스 애니메이션 이름")]
    [SerializeField] private string danceAnimationName = "";
    public string DanceAnimationName { get { return danceAnimationName; } }

}
