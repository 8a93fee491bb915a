/*
 * Reuses particle effects through a stack. PlayParticle pops a stopped system, or instantiates the
 * prefab when the stack is empty. Four seconds later the system is stopped and pushed back. The
 * instance is set in Start, so calls made before Start cannot reach it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager instance;

    Stack<ParticleSystem> particles;

    public GameObject particlePrefab;

	// Use this for initialization
    void Start()
    {
        instance = this;
        // 500 is only the initial capacity; the pool grows past it as needed.
        particles = new Stack<ParticleSystem>(500);
    }

    public void PlayParticle(Vector3 pos)
    {
        if (particles.Count == 0)
        {
            GameObject go = Instantiate(particlePrefab, pos, Quaternion.identity);
            StartCoroutine(AddAfterDie(go.GetComponent<ParticleSystem>()));
        }
        else
        {
            ParticleSystem particle = particles.Pop();
            particle.transform.position = pos;
            particle.Play();
            StartCoroutine(AddAfterDie(particle));
        }
    }

    IEnumerator AddAfterDie(ParticleSystem go)
    {
        // Each effect is stopped after 4 seconds, whether or not it has finished.
        yield return new WaitForSeconds(4);
        go.Stop();
        particles.Push(go);
    }
}
