/*
 * Red helmet: any foe it hits dies at once, through Hurt(true).
 */
using UnityEngine;

public class RedHelmetBehavior : HelmetBehavior {
    public Color color = Color.red;
    
    protected override void OnHitFoe (GameObject foe) {
        foe.SendMessage("Hurt", true);
    }
}
