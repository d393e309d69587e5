/*
 * Holds effect prefabs as a singleton and spawns them: each Play method instantiates one prefab
 * (or every dead-effect prefab), plays its ParticleSystem and places it at a transform, a point or
 * a camera-relative spot. The dead, game-finished, hit, muzzle and both explosive methods add
 * their systems to particles, and Update destroys those once finished. The CFXR, HPBox and
 * enemy-dead methods do not register theirs. Initialized passes every prefab to
 * EvnoraFunc.TextureCaching.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEffect : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so callers need this object awake before using it.
    /// </summary>
    public static GameEffect Instance;

    [Header("Impact Effect Prefabs")]
    public Transform[] hitImpactPrefabs;

    [Header("Muzzle Effect Prefabs")]
    public Transform[] muzzleEffectPrefabs;

    [Header("적 사망시 출력 이펙트")]
    public GameObject[] deadEffectPrefabs;

    [Header("폭발 이펙트")]
    public GameObject explosiveEffectPrefabs;

    [Header("폭발 이펙트2")]
    public GameObject explosiveEffectPrefabs2;

    [Header("게임 종료시 필요 이펙트")]
    public GameObject gameFinishedEffectPrefabs;

    [Header("CFXR 충돌 히트")]
    public GameObject cfxrCollisionHitEffectPrefab;

    [Header("CFXR 총알 히트")]
    public GameObject cfxrBulletHitEffectPrefab;

    [Header("CFXR 폭발")]
    public GameObject cfxrExplosionEffectPrefab;

    [Header("HPBox Hit Effect")]
    public GameObject hpBoxHitEffectPrefab;

    [Header("HPBox Destroy Effect")]
    public GameObject hpBoxDestroyEffectPrefab;

    [Header("Enemy Dead Effect")]
    public GameObject enemyDeadEffectPrefab;

    /// <summary>
    /// Created in Start; the registering Play methods add to it, so Start must have run before they
    /// are called.
    /// </summary>
    List<ParticleSystem> particles;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        particles = new List<ParticleSystem>();
    }

    public void Initialized()
    {

        // for textures
        int ii = 0;

        // The prefab arrays are read without null checks, so every slot needs a prefab assigned.
        for (ii = 0; ii < hitImpactPrefabs.Length; ii++)
            EvnoraFunc.TextureCaching(hitImpactPrefabs[ii].gameObject);

        for (ii = 0; ii < muzzleEffectPrefabs.Length; ii++)
            EvnoraFunc.TextureCaching(muzzleEffectPrefabs[ii].gameObject);

        for (ii = 0; ii < deadEffectPrefabs.Length; ii++)
            EvnoraFunc.TextureCaching(deadEffectPrefabs[ii].gameObject);

        EvnoraFunc.TextureCaching(explosiveEffectPrefabs);
        EvnoraFunc.TextureCaching(explosiveEffectPrefabs2);
        EvnoraFunc.TextureCaching(gameFinishedEffectPrefabs);
        EvnoraFunc.TextureCaching(cfxrCollisionHitEffectPrefab);
        EvnoraFunc.TextureCaching(cfxrBulletHitEffectPrefab);
        EvnoraFunc.TextureCaching(cfxrExplosionEffectPrefab);
        EvnoraFunc.TextureCaching(hpBoxHitEffectPrefab);
        EvnoraFunc.TextureCaching(hpBoxDestroyEffectPrefab);
        EvnoraFunc.TextureCaching(enemyDeadEffectPrefab);

    }

    void Update()
    {
        for (int i = 0; i < particles.Count; i++)
        {
            // IsAlive(true) also counts child systems, so a parent stays until all of its children
            // finish.
            if (!particles[i].IsAlive(true))
            {
                Destroy(particles[i].gameObject);                
                particles.Remove(particles[i]);
                // At most one finished system is destroyed per frame; breaking right after Remove
                // also stops the loop from walking a list whose items just shifted.
                break;
            }
        }
    }

    public void PlayDeadEffect(Transform t)
    {
        // Spawns every dead-effect prefab at t, not a random one.
        for (int i = 0; i < deadEffectPrefabs.Length; i++)
        {
            GameObject obj = Instantiate(deadEffectPrefabs[i]);
            if (obj)
            {
                ParticleSystem ps = obj.GetComponent<ParticleSystem>();
                if (ps)
                {
                    ps.Play();
                    particles.Add(ps);
                }

                obj.transform.position = t.position;
            }
        }
    }

    public void PlayGameFinishedEffect(Transform t)
    {
        GameObject obj = Instantiate(gameFinishedEffectPrefabs);
        if (obj)
        {
            ParticleSystem ps = obj.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
                particles.Add(ps);
            }
            obj.transform.position = t.position;
        }
    }

    public void PlayHitImpactEffect(RaycastHit hit)
    {

        // With no prefabs assigned, nothing spawns.
        if (hitImpactPrefabs.Length == 0)
            return;

        // Random.Range with int bounds excludes the max, so any prefab may be picked; the effect's
        // forward points along the surface normal.
        Transform t = Instantiate(hitImpactPrefabs[Random.Range(0, hitImpactPrefabs.Length)], hit.point, Quaternion.LookRotation(hit.normal));

        if (t != null)
        {
            ParticleSystem particle = t.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Play();
                particles.Add(particle);
            }
        }

    }

    public void PlayMuzzleEffect()
    {

        if (muzzleEffectPrefabs.Length == 0)
            return;

        // Relies on Camera.main, so a camera tagged MainCamera must exist.
        Transform camTransform = Camera.main.transform;

        // Drops the effect below a point one unit ahead by a third of tan(fieldOfView); with a
        // 60-degree field of view, that is about 0.57 units.
        float heightPoint = Mathf.Tan(Camera.main.fieldOfView * Mathf.Deg2Rad);
        Vector3 position = camTransform.position + camTransform.forward * 1.0f - camTransform.up * heightPoint * 0.33f;
        // Faces the camera's left.
        Quaternion quat = Quaternion.LookRotation(-camTransform.right);

        Transform t = Instantiate(muzzleEffectPrefabs[Random.Range(0, muzzleEffectPrefabs.Length)], position, quat);

        if (t != null)
        {
            ParticleSystem particle = t.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Play();
                particles.Add(particle);
            }
        }

    }

    public void PlayExplosiveEffect(Transform t, float radius, Vector3 offset)
    {

        GameObject effect = Instantiate(explosiveEffectPrefabs);
        if (effect)
        {
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
                particles.Add(ps);
            }


            // Placed at t plus offset in world space and given t's rotation.
            effect.transform.position = t.position + offset;
            effect.transform.rotation = t.rotation;
        }

    }

    public void PlayExplosiveEffect2(Transform t, float radius, Vector3 offset)
    {

        GameObject effect = Instantiate(explosiveEffectPrefabs2);
        if (effect)
        {
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
                particles.Add(ps);
            }


            effect.transform.position = t.position + offset;
            effect.transform.rotation = t.rotation;
        }

    }

    public void PlayCFXR_CollisionHitEffect(Vector3 t, float size)
    {
        GameObject effect = Instantiate(cfxrCollisionHitEffectPrefab);
        if (effect)
        {
            // Uniform scale of size on each axis; this effect is not added to particles.
            effect.transform.localScale = new Vector3(size, size, size);
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
            }
            effect.transform.position = t;
        }
    }

    public void PlayCFXR_BulletHitEffect(Vector3 t)
    {

        GameObject effect = Instantiate(cfxrBulletHitEffectPrefab);
        if (effect)
        {
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
            }
            // Pulled one unit back from the hit point toward the camera.
            effect.transform.position = t - Camera.main.transform.forward;
        }

    }

    /// <summary>
    /// The default offset is zero, so only t is needed.
    /// </summary>
    public void PlayCFXR_ExplosionEffect(Transform t, float radius = 0f, Vector3 offset = default(Vector3))
    {
        GameObject effect = Instantiate(cfxrExplosionEffectPrefab);
        if (effect)
        {
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
            }
            effect.transform.position = t.position + offset;
            effect.transform.rotation = t.rotation;
        }
    }

    public void PlayHPBoxHitEffect(Transform t, float radius, Vector3 offset)
    {

        GameObject effect = Instantiate(hpBoxHitEffectPrefab);

        if (effect)
        {
            // Fixed triple scale; the HPBox destroy and enemy-dead effects use double.
            effect.transform.localScale = new Vector3(3f, 3f, 3f);
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
            }
            effect.transform.position = t.position + offset;
            effect.transform.rotation = t.rotation;
        }

    }

    public void PlayHPBoxDestroyEffect(Transform t, float radius, Vector3 offset)
    {

        GameObject effect = Instantiate(hpBoxDestroyEffectPrefab);
        if (effect)
        {
            effect.transform.localScale = new Vector3(2, 2, 2);
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
            }
            effect.transform.position = t.position + offset;
            effect.transform.rotation = t.rotation;
        }

    }

    public void PlayEnemyDeadEffect(Transform t, float radius, Vector3 offset)
    {

        GameObject effect = Instantiate(enemyDeadEffectPrefab);
        if (effect)
        {
            effect.transform.localScale = new Vector3(2, 2, 2);
            ParticleSystem ps = effect.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Play();
            }
            effect.transform.position = t.position + offset;
            effect.transform.rotation = t.rotation;
        }

    }

}
