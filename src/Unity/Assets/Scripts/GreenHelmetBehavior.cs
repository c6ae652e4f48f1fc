/*
 * Green helmet: on equip it passes accelerationRate to the TreeHopper's movement, and on
 * destruction it passes the reciprocal, 0.5 for the default 2.
 */
using UnityEngine;

public class GreenHelmetBehavior : HelmetBehavior {
    public Color color = Color.green;
    public float accelerationRate = 2.0f;

    protected override void OnChangeHelmet() {
        transform.parent.GetComponent<TreeHopperMovement>().SetParameters(accelerationRate);
    }

    void OnDestroy() {
        transform.parent.GetComponent<TreeHopperMovement>().SetParameters(1.0f/accelerationRate);
    }
}
