/*
 * Plays colored particle bursts at world positions from a pool of explosion objects parented to
 * this manager. Start fills the pool, and each request takes the first inactive object or adds a
 * new one. A coroutine then plays the particle system and deactivates the object after the
 * system's duration, which returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsManager : MonoBehaviour
{


    [SerializeField] private GameObject simpleExplosionPrefab;
    private List<GameObject> simpleExplosions;

    private ParticleSystem.Particle[] allParticles;

    public static EffectsManager INSTANCE;
    void Awake()
    {
        INSTANCE = this;
    }


    private void Start()
    {
        CreateSimpleExplosionsPool();
    }

    private void CreateSimpleExplosionsPool()
    {
        simpleExplosions = new List<GameObject>();
        // Thirty objects are made up front; the pool grows past that only when all of them are
        // active.
        for (int i = 0; i < 30; i++)
        {
            GameObject go = Instantiate(simpleExplosionPrefab, transform);
            go.transform.localPosition = Vector3.zero;
            go.SetActive(false);
            simpleExplosions.Add(go);
        }
    }

    private GameObject FindFreeSimpleExplosion()
    {
        for (int i = 0; i < simpleExplosions.Count; i++)
        {
            if (!simpleExplosions[i].activeInHierarchy)
            {
                simpleExplosions[i].SetActive(true);
                return simpleExplosions[i];
            }
        }

        GameObject go = Instantiate(simpleExplosionPrefab, transform);
        go.transform.localPosition = Vector3.zero;

        simpleExplosions.Add(go);

        return go;
    }

    public void SimpleExplosionAtPosition(Vector3 desiredPosition, Color color, bool withAttraction)
    {
        StartCoroutine(SimpleExplosionAtPositionCoroutine(desiredPosition, color ,withAttraction));
    }

    private IEnumerator SimpleExplosionAtPositionCoroutine(Vector3 desiredPosition, Color color, bool withAttraction)
    {
        GameObject go = FindFreeSimpleExplosion();
        go.transform.position = desiredPosition;

        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        // Alpha is forced to 1 so the burst is fully opaque whatever alpha the passed color has.
        color.a = 1;
        var main = ps.main;
        main.startColor = color;
        ps.Play();

        go.GetComponent<SimpleExplosion>().withAttraction = withAttraction;

        // Deactivation is what lets FindFreeSimpleExplosion hand this object out again, so it must
        // come after the wait.
        yield return new WaitForSeconds(ps.main.duration);
        ps.Stop();
        go.SetActive(false);

    }


}
