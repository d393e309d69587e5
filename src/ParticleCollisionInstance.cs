using UnityEngine;
using DG.Tweening;

/// <summary>
/// Projectile effect moved by a tween instead of physics: on arrival it spawns its impact effects
/// at the hit point and destroys itself.
/// </summary>
public class ParticleCollisionInstance : MonoBehaviour
{
    [Header("Impact Effect Prefabs")]
    public GameObject[] effectsOnCollision = new GameObject[0];
    public float destroyTimeDelay = 5f;

    // Speed of the move; DirectManager lowers it for its slow motion.
    public float scaleTime = 1.0f;

    Tweener tweener;
    GameUtil.HitData hit;

    public void DOTweenMove(Vector3 to, float time, Ease ease, GameUtil.HitData hit)
    {
        this.hit = hit;
        tweener = transform.DOMove(to, time).SetEase(ease).OnComplete(OnArrive);
    }

    void Update()
    {
        if (tweener != null)
        {
            tweener.timeScale = scaleTime;
        }
    }

    void OnArrive()
    {
        // Impacts face out of the hit surface; without a normal they keep the projectile's facing.
        Quaternion rotation = hit.normal != Vector3.zero ? Quaternion.LookRotation(hit.normal) : transform.rotation;
        for (int i = 0; i < effectsOnCollision.Length; i++)
        {
            if (effectsOnCollision[i] == null) continue;

            GameObject effect = Instantiate(effectsOnCollision[i], hit.point, rotation);
            Destroy(effect, destroyTimeDelay);
        }

        Destroy(gameObject);
    }
}
