/*
 * Plain container that groups where a hit landed (point, normal, distance) with the collider
 * struck, a damage amount and references to the objects hit.
 */
using UnityEngine;
using GameEvent;

namespace GameUtil
{
    /// <summary>
    /// hit data
    /// </summary>
    public class HitData
    {
        public Vector3 point = Vector3.zero;
        public Vector3 normal = Vector3.zero;
        public float distance;

        public Collider collider;
        public int damage;

        public Actor actor;
        public StaticObject obj;

        public GasTankScript gasTankScript;
    }

}
