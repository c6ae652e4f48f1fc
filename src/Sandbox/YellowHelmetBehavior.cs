/*
 * Ramming helmet: activating it doubles the hopper's motion values and shows a trail. Each physics
 * step while Fire1 is held drains charge and reports it to the UI. Releasing Fire1 halves the
 * values again; running out of charge also halves them and calls SwitchBack.
 */
using UnityEngine;

//Ramming-based attack
public class YellowHelmetBehavior : HelmetBehavior
{
    public Color color = Color.yellow;

    bool ramming=false;
    TrailRenderer trail;

    protected override void OnChangeHelmet()
    {
        trail = GetComponent<TrailRenderer>();
        trail.enabled = false;
    }

    void FixedUpdate()
    {
        // The trail follows the ramming flag each step, so it is visible only during a ram.
        trail.enabled = ramming;
        //While running, drain the attack state and slow the tree hopper 
        if (ramming)
        {
            //respond to input
            if (Input.GetButton("Fire1"))
            {
                charge -= Time.fixedDeltaTime * dischargeRate;
                GameStats.uiRoot.BroadcastMessage("UpdateHelmetCharge", charge);
                if (charge <= 0)
                {
                    // 0.5 undoes the 2.0 set in OnActivate, restoring the earlier motion values.
                    transform.parent.GetComponent<TreeHopperMovement>().SetParameters(0.5f);
                    SwitchBack();
                }
            }
            else
            {
                transform.parent.GetComponent<TreeHopperMovement>().SetParameters(0.5f);
                ramming = false;
            }
        }
    }
    //Speed the tree Hopper up
    protected override void OnActivate()
    {
        ramming = true;
        transform.parent.GetComponent<TreeHopperMovement>().SetParameters(2.0f);
    }
    //Destroy hit foe
    protected override void OnHitFoe(GameObject foe)
    {
        // The ramming flag is passed to Hurt, so contact outside a ram sends false.
        foe.SendMessage("Hurt", ramming);
    }
}
