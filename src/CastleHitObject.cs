/*
 * A castle target whose flagpole sinks with each hit. Once health reaches zero it is deactivated
 * and the game manager checks the ImmediatelyGameFinished end rule. Otherwise the target shakes
 * and plays a hit effect pushed toward the attacker.
 */
using UnityEngine;
using DG.Tweening;

public class CastleHitObject : MonoBehaviour
{
    public int health = 10;
    public Transform flagpoleObj;
    public float poleLengthMin = 1.4f;
    public float poleLengthMax = 4.8f;
    public HPBox linkHPBox;

    private float step; 

    void Start()
    {
        flagpoleObj.localPosition = new Vector3(flagpoleObj.localPosition.x, poleLengthMax, flagpoleObj.localPosition.z);
        // With the defaults, (4.8 - 1.4) / 10 gives 0.34 per hit, so ten hits lower the pole from
        // 4.8 to 1.4. Health is read here once, before any damage is taken.
        step = (poleLengthMax - poleLengthMin) / health;
    }

    public void CalculateDamage(Actor owner, int damage)
    {
        // The pole drops by one step per call whatever the damage, while health drops by the full
        // damage value.
        flagpoleObj.localPosition = new Vector3(flagpoleObj.localPosition.x, flagpoleObj.localPosition.y-step, flagpoleObj.localPosition.z);
        GameSound.Instance.PlaySoundBoxHit();

        Vector3 toAttacker = owner.transform.position - this.transform.position;
        toAttacker.Normalize();

        health -= damage;
        if (health <= 0)
        {
            this.gameObject.SetActive(false);
            GameManager.Instance.CheckGameEndRule(GameManager.GameEndRuleType.ImmediatelyGameFinished);
           
        }
        else
        {
            Vector3 shakeStrength = new Vector3(0.1f, 0.1f, 0f);
            this.transform.DOShakePosition(0.25f, shakeStrength, 1000, 10, false, true);
            GameEffect.Instance.PlayHPBoxHitEffect(this.transform, 0 , toAttacker*1.5f);
        }
    }
}
