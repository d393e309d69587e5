/*
 * Base for scene objects with integer health: an object is live while health is above zero, and
 * CalculateDamage returns true once health reaches zero or below, for example 5 health taking 7
 * damage leaves -2.
 */
using UnityEngine;

public class StaticObject : MonoBehaviour
{
	public int health;

	public bool IsLive
    {
		get
        {
			return (health > 0);
        }
    }

	virtual public void OnTriggerHit(GameUtil.HitData hit)
	{
	}

	virtual public void OnValidate()
	{
	}

	virtual public bool CalculateDamage(int damage)
	{
		health -= damage;

		if(health <= 0)
		{
			return true;
		}

		return false;
	}
}
