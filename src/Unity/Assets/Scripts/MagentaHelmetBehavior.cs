/*
 * Magenta helmet: activation fires one missile at twice the TreeHopper's velocity, and a new shot
 * is allowed only after the previous missile is destroyed.
 */
using UnityEngine;

public class MagentaHelmetBehavior : HelmetBehavior {
    public Color color = Color.magenta;
    public GameObject missilePrefab;
    private GameObject missile;

    protected override void OnActivate() {
        // Unity compares destroyed objects equal to null, so this passes again once
        // MagentaProjectile removes itself.
        if (missile == null) {
            Shoot();
            charge -= dischargePerUse;
        }
    }

    private void Shoot() {
        
        Vector2 velocity = transform.parent.GetComponent<Rigidbody2D>().velocity;
        missile = (GameObject) Instantiate(missilePrefab, transform.position, transform.rotation);
        missile.GetComponent<Rigidbody2D>().velocity = velocity * 2.0f;
    }
}
