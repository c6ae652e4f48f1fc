/*
 * Cyan helmet: activation starts a dash that carries the TreeHopper through each foe near it and
 * then back. OnActivate snapshots the foes and runs NinjaAttack as a coroutine. ninjaMode blocks a
 * second dash and, while set, turns collisions into one-hit kills. The movement controller is
 * disabled and the trail shown for the length of the dash.
 */
using UnityEngine;
using System.Collections;

public class CyanHelmetBehavior : HelmetBehavior {
    public Color color = Color.cyan;
    public float splashRadius = 1.0f;

    private bool ninjaMode = false;

    private TrailRenderer trail;

    protected override void OnChangeHelmet() {
        trail = GetComponent<TrailRenderer>();
        trail.enabled = false;
    }

    protected override void OnActivate() {
        if (!ninjaMode) {
            GetComponent<ParticleSystem>().startColor = color;
            GetComponent<ParticleSystem>().startSize = splashRadius;
            GetComponent<ParticleSystem>().Emit(1);
            ninjaMode = true;
            trail.enabled = true;
            StartCoroutine("NinjaAttack", GameObject.FindGameObjectsWithTag("Foe"));
        }
    }

    private IEnumerator NinjaAttack (GameObject[] targets) {
        TreeHopperMovement controller = GetComponentInParent<TreeHopperMovement>();
        controller.enabled = false;
        Transform thTransform = transform.parent;
        Route attackRoute = new Route(thTransform);
        attackRoute.Add(thTransform.position, thTransform.eulerAngles.z);
        Vector3 direction = thTransform.up;
        Vector3 position = thTransform.position;
        int killed = 0;
        foreach (GameObject foe in targets) {
            // Range is tested from the starting point, not from the previous foe, so the path
            // visits in-range foes in whatever order the array gives.
            if ((foe.transform.position - thTransform.position).magnitude > splashRadius) continue;
            Debug.DrawLine(position, foe.transform.position, color, 1.0f);
            Vector3 delta = foe.transform.position - position;
            Vector3 norm = delta.normalized;
            // Subtracting 90 turns the heading so the local up axis faces the foe: a foe straight
            // to the right gives atan2 of 0, hence -90 degrees.
            float angle = Mathf.Atan2(norm.y, norm.x) * Mathf.Rad2Deg - 90.0f;
            // Each foe adds two waypoints with the same heading, so the body turns in place first
            // and then travels straight at the foe.
            attackRoute.Add(position, angle);
            attackRoute.Add(foe.transform.position, angle);
            position = foe.transform.position;
            killed++;
        }
        attackRoute.Add(position, Vector3.Angle(direction, thTransform.position - position));
        attackRoute.Add(thTransform.position, Vector3.Angle(direction, thTransform.position - position));
        // The one-second total is split over all waypoints. Two foes give 1 + 4 + 2 = 7 waypoints
        // and 1/7 s per segment, so the six segments take about 0.86 s.
        attackRoute.SetDuration(1.0f);
        // The route plays only when a foe was in range, but the charge for one use is deducted
        // either way.
        if (killed != 0) yield return StartCoroutine(attackRoute.Run());
        charge -= dischargePerUse;
        controller.enabled = true;
        trail.enabled = false;
        ninjaMode = false;
    }

    protected override void OnHitFoe(GameObject foe) {
        // While the dash runs, contact sends true, which FoeColorAspect treats as an instant kill.
        foe.SendMessage("Hurt", ninjaMode);
    }
}
