/*
 * Drives a foe straight at the base. Once it touches the base's trigger, it pulses for two
 * seconds, explodes, hurts the base and removes itself. Start aims and launches the foe;
 * FoeColorAspect re-sends Start after a hit to re-aim it, and EndGame halts it.
 */
using UnityEngine;
using System.Collections;

public class FoeAttack : MonoBehaviour {
    GameObject basezone;
    public float speed;
    private GameObject explosion;

    void Start () {
        explosion = transform.FindChild("Explosion").gameObject;
        // Figure out where the baseZone is.
        basezone = GameObject.FindGameObjectWithTag("Base");
        Vector3 direction = basezone.transform.position - transform.position;
        // Rotate self so that down-axis points at baseZone
        transform.rotation = Quaternion.FromToRotation(Vector3.down, direction);
        // Go there!
        GetComponent<Rigidbody2D>().velocity = -transform.up * speed;
        // Clears any spin, such as the 360 degrees per second left by FoeColorAspect.Hurt when
        // Start is re-run after a hit.
        GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
    }
    void Update () {
    }

    void OnTriggerEnter2D (Collider2D other) {
        if (other.gameObject == basezone) {
            StartCoroutine("Attack");
        }
    }

    private IEnumerator Attack() {
        float attackCountdown = 2.0f;
        while (attackCountdown > 0) {
            yield return new WaitForFixedUpdate();
            attackCountdown -= Time.fixedDeltaTime;
            // Scale swings between 1 and 2 with |sin| of period half a second, giving four pulses
            // over the two-second countdown.
            transform.localScale = (1.0f + Mathf.Abs(Mathf.Sin(attackCountdown * 2.0f * Mathf.PI))) * Vector3.one;
        }
        // Detaching the explosion lets its particles outlive the foe, which is destroyed at the
        // end of this coroutine; the explosion itself goes one second later.
        explosion.transform.SetParent(null);
        explosion.GetComponent<ParticleSystem>().Emit(50);
        Destroy(explosion, 1.0f);
        basezone.SendMessage("Hurt");
        AudioSource.PlayClipAtPoint(ResourceLibrary.GetResource<AudioClip>("SFXAttack"), transform.position);
        Destroy(gameObject);
    }

    private void EndGame () {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
