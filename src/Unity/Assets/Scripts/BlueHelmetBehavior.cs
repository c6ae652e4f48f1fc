/*
 * Blue helmet: a collision with a foe bursts one particle sized to the splash radius and hurts
 * every foe within that radius.
 */
using UnityEngine;

public class BlueHelmetBehavior : HelmetBehavior {
    public Color color = Color.blue;
    public float splashRadius = 1.0f;

    protected override void OnHitFoe (GameObject foe) {
        GetComponent<ParticleSystem>().startColor = color;
        GetComponent<ParticleSystem>().startSize = splashRadius;
        GetComponent<ParticleSystem>().Emit(1);
        foreach (GameObject target in GameObject.FindGameObjectsWithTag("Foe")) {
            // Distance is measured from the helmet, so the struck foe is hurt only if its centre
            // lies within splashRadius.
            if ((target.transform.position - transform.position).magnitude <= splashRadius)
                target.SendMessage("Hurt", false);
        }
    }
}
