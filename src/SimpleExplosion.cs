/*
 * Plays a particle effect. When withAttraction is set, it waits 0.5 s and then steers every live
 * particle toward the fixed point (-4.5, 8, 0) each frame, scaled by velocityMultiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SimpleExplosion : MonoBehaviour
{
    ParticleSystem pSys;
    /// <summary>
    /// This buffer is static, so every instance shares it. GetParticles copies at most 1000
    /// particles, so only those are steered.
    /// </summary>
    static ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];

    ParticleEmitter pEmitter;

    [SerializeField] Transform magnet;

    public bool withAttraction;
    [SerializeField] float velocityMultiplier = 1f;

    private float timer = 0.5f;

    private void OnEnable()
    {
        pSys = GetComponent<ParticleSystem>();
        pEmitter = GetComponent<ParticleEmitter>();
        // Resetting the timer on each enable makes a reused effect wait the full 0.5 s again.
        timer = 0.5f;
    }

    IEnumerator Attraction()
    {
        yield return new WaitForSeconds(0.5f);

        int count = pSys.GetParticles(particles);
        while (true)
        {
            yield return null;
            for (int i = 0; i < count; i++)
            {
                // Blends 10% toward a unit direction each frame, so the speed tends toward
                // velocityMultiplier.
                particles[i].velocity = Vector3.Lerp(particles[i].velocity, (new Vector3(-4.5f, 8f, 0) - particles[i].position).normalized, 0.1f) * velocityMultiplier;
            }

            pSys.SetParticles(particles, count);
        }
    }

    private void Update()
    {
        if (!withAttraction)
            return;
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            return;
        }

        int count = pSys.GetParticles(particles);
        for (int i = 0; i < count; i++)
        {
            // Lerp with t = 1 returns the target outright, so speed grows with distance. For
            // example, a particle at the origin with multiplier 1 gets velocity (-4.5, 8, 0).
            particles[i].velocity = Vector3.Lerp(particles[i].velocity, new Vector3(-4.5f, 8f, 0) - particles[i].position, 1.0f) * velocityMultiplier;
        }

        pSys.SetParticles(particles, count);
    }
}
