/*
 * A missile that spins and flies for lifetime seconds, then bursts and hurts every foe within
 * splashRadius. It removes itself a second after the burst.
 */
using UnityEngine;
using System.Collections;

public class MagentaProjectile : MonoBehaviour {
    public float lifetime = 1.0f;
    public float splashRadius = 3.0f;

    void Start () {
        GetComponent<Rigidbody2D>().angularVelocity = 30.0f;
        GetComponent<ParticleSystem>().startLifetime = 0.5f;
        // Speed is radius over lifetime, 3 / 0.5 = 6, so the particles reach the splash radius as
        // they expire.
        GetComponent<ParticleSystem>().startSpeed = splashRadius / GetComponent<ParticleSystem>().startLifetime;
        StartCoroutine("Explode");
    }

    IEnumerator Explode() {
        yield return new WaitForSeconds(lifetime);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<ParticleSystem>().Emit(32);
        foreach (GameObject target in GameObject.FindGameObjectsWithTag("Foe")) {
            if ((target.transform.position - transform.position).magnitude <= splashRadius)
                target.SendMessage("Hurt", false);
        }
        // The wait lets the burst play out before the object goes.
        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }
}
