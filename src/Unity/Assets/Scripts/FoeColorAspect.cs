/*
 * Gives each foe a random colour on its first Start, tints its sprites and explosion to match, and
 * handles hits. The shared colorPTable maps colours to draw chances, and Start walks it
 * cumulatively to pick one. Hurt lowers life or kills outright, paying out loot scaled by the
 * colour. Otherwise it runs Flash, which blinks the sprites, keeps the collider off for a second,
 * then re-sends Start to FoeAttack so the foe heads for the base again.
 */
using UnityEngine;
using System.Collections;

public class FoeColorAspect : MonoBehaviour {

    /// <summary>
    /// Shared by all foes; keys are Colors and values are their chance of being picked.
    /// </summary>
    private static Hashtable colorPTable = new Hashtable();
    
    private Vector3 color;
    
    private bool initialized = false;
    public float lootValue;
	public float life;
    
    private GameObject explosion;
    
    /// <summary>
    /// Only the first constructed instance fills the table; later ones see a non-empty count and
    /// skip it.
    /// </summary>
    private FoeColorAspect() {
        if (colorPTable.Count == 0) {
            colorPTable.Add(Color.red, 0.25f);
            colorPTable.Add(Color.green, 0.25f);
            colorPTable.Add(Color.blue, 0.25f);
            colorPTable.Add(Color.cyan, 0.01f);
            colorPTable.Add(new Color(1.00f, 1.00f, 0.00f), 0.01f);
            colorPTable.Add(Color.magenta, 0.01f);
            colorPTable.Add(new Color(0.50f, 0.50f, 0.00f), 0.02f);
            colorPTable.Add(new Color(0.00f, 0.50f, 0.50f), 0.02f);
            colorPTable.Add(new Color(0.50f, 0.00f, 0.50f), 0.02f);
            colorPTable.Add(new Color(0.50f, 0.50f, 1.00f), 0.015f);
            colorPTable.Add(new Color(1.00f, 0.50f, 0.50f), 0.015f);
            colorPTable.Add(new Color(0.50f, 1.00f, 0.50f), 0.015f);
            colorPTable.Add(new Color(0.50f, 0.50f, 0.50f), 0.005f);
            colorPTable.Add(new Color(0.75f, 0.75f, 0.75f), 0.005f);
            colorPTable.Add(new Color(1.00f, 1.00f, 1.00f), 0.005f);
        }
    }
    
    // Use this for initialization
    void Start () {
        explosion = transform.FindChild("Explosion").gameObject;
        if (!initialized) {
            initialized = true;
            // Each entry claims a slice of [0,1) as wide as its value. The listed chances add up
            // to 0.9, so a draw of 0.95 never breaks out and the foe keeps the grey default.
            float lot = Random.value;
            color = new Vector3(0.25f, 0.25f, 0.25f);
            foreach (DictionaryEntry entry in colorPTable) {
                // Example: with lot 0.3 and red first, 0.3 is not below 0.25, so lot drops to
                // 0.05. If green follows, 0.05 < 0.25 picks green, and the subtraction then goes
                // negative and stops the walk.
                if (lot < (float) entry.Value) {
                    Color key = (Color) entry.Key;
                    color.x = key.r;
                    color.y = key.g;
                    color.z = key.b;
                } 
                lot -= (float) entry.Value;
                if (lot < 0)
                    break;
            }
            foreach (SpriteRenderer child in gameObject.GetComponentsInChildren<SpriteRenderer>()) {
                // Each sprite keeps its own alpha; only the RGB is replaced.
                child.color = new Color(color[0], color[1], color[2], child.color.a);
            }
			explosion.GetComponent<ParticleSystem>().startColor = new Color(color[0], color[1], color[2], explosion.GetComponent<ParticleSystem>().startColor.a);
		}
    }

    private void Hurt(bool OHKO) {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Stops the foe and sets it spinning; Flash later re-runs FoeAttack.Start, which restores
        // its course.
        GetComponent<Rigidbody2D>().angularVelocity = 360.0f;
        // True means a one-hit kill, as sent by the red helmet and by the cyan dash.
        if (OHKO) {
            life = 0;
        } else {
            life--;
        }
        AudioSource.PlayClipAtPoint(ResourceLibrary.GetResource<AudioClip>("SFXHit"), transform.position);
        if (life <= 0) {
            GameStats.RecordKill(gameObject);
            // Loot is the colour vector scaled by lootValue, e.g. red with lootValue 10 sends (10,
            // 0, 0).
            GameObject.FindGameObjectWithTag("TreeHopper").SendMessageUpwards("AddPixels", color * lootValue);
            explosion.transform.SetParent(null);
            // The explosion is unparented first so it survives the foe's destruction; its particle
            // count is lootValue rounded up.
            explosion.GetComponent<ParticleSystem>().Emit(Mathf.CeilToInt(lootValue));
            Destroy(explosion, 1.0f);
            Destroy(gameObject);
        }
        else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash() {
        // The collider stays off while the foe blinks, so it cannot be hit again during this
        // second.
        GetComponent<Collider2D>().enabled = false;
        float flashTime = 1.0f;
        Debug.Log(string.Format("{0}[{1:X4}] is hurt", gameObject.name, gameObject.GetHashCode()));
        while (flashTime > 0) {
            foreach (SpriteRenderer r in gameObject.GetComponentsInChildren<SpriteRenderer>()) {
                Color c = r.color;
                // Lerp clamps its factor, so alpha is 0 whenever the cosine is negative. A period
                // of 0.25 s gives four blinks per second.
                c.a = Mathf.Lerp(0, 255, Mathf.Cos(flashTime * 8.0f * Mathf.PI));
                r.color = c;
            }
            flashTime -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        GetComponent<Collider2D>().enabled = true;
        // Re-sending Start re-aims the foe at the base and restores the speed that Hurt had
        // zeroed.
        gameObject.GetComponent<FoeAttack>().SendMessage("Start");
    }

    // Update is called once per frame
    void Update () {
    }
}
