/*
 * Base for the coloured helmets worn under the TreeHopper. A helmet starts full, drains each
 * physics step and asks its parent to remove it when empty. Fire1 and foe collisions are routed to
 * the virtual OnActivate and OnHitFoe hooks, and every change is broadcast to the HUD.
 */
using UnityEngine;

public class HelmetBehavior : MonoBehaviour {

    public Color helmetColor = Color.black;
    protected float charge;
    public float dischargeRate;
    public float dischargePerUse;
    public string description;

    void Start () {
        charge = 255.0f;
        // Subclasses set up here, before the HUD learns of the helmet.
        OnChangeHelmet();
        GameStats.uiRoot.BroadcastMessage("UpdateHelmetInfo", this);
    }
    
    protected virtual void OnChangeHelmet() {}
    
    void Update () {
        if (Input.GetButtonDown("Fire1")) {
            AudioSource.PlayClipAtPoint(ResourceLibrary.GetResource<AudioClip>("SFXActivate"), transform.position);
            OnActivate();
        }
    }

    void FixedUpdate () {
        // Charge falls by dischargeRate per second, e.g. a rate of 25.5 empties the full 255 in
        // ten seconds.
        charge -= Time.fixedDeltaTime * dischargeRate;
        GameStats.uiRoot.BroadcastMessage("UpdateHelmetCharge", charge);
        if (charge <= 0)
            SwitchBack();
    }

    void OnCollisionEnter2D (Collision2D collision) {
        if (collision.gameObject.CompareTag("Foe")) {
            OnHitFoe(collision.gameObject);
        }
    }

    protected virtual void OnActivate() {}
    
    /// <summary>
    /// The default hit is a normal, non-lethal hurt; the blue, cyan and red helmets override it.
    /// </summary>
    protected virtual void OnHitFoe(GameObject foe) {
        foe.SendMessage("Hurt", false);
    }
    
    public float GetCharge() {
        return charge;
    }

    public Color GetColor() {
        return helmetColor;
    }

    protected void SwitchBack() {
        transform.parent.SendMessage("RemoveHelmet");
    }
}
