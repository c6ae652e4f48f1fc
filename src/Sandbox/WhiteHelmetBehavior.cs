using UnityEngine;
using System.Collections;

public class WhiteHelmetBehavior : HelmetBehavior
{
    public Color color = Color.white;

    protected override void OnChangeHelmet()
    {
        // Started by name so StopCoroutine("SupernovaAttack") can stop it. Targets are the foes
        // that exist at swap time.
        StartCoroutine("SupernovaAttack", GameObject.FindGameObjectsWithTag("Foe"));
    }

    //Starts the move, disables input from user, and performs the supernova attack.
    IEnumerator SupernovaAttack(GameObject[] targets)
    {
        TreeHopperMovement controller = GetComponentInParent<TreeHopperMovement>();
        // Player movement stays off for the whole attack and is turned back on in cleanup.
        controller.enabled = false;
        Transform thTransform = transform.parent;

        //Get original position and angle
        Route attackRoute = new Route(thTransform);
        // The first waypoint is the starting pose.
        attackRoute.Add(thTransform.position, thTransform.eulerAngles.z);

        Vector3 direction = thTransform.up;
        Vector3 position = thTransform.position;
        int killed = 0;

        //Iterate through each target
        foreach (GameObject target in targets)
        {
            target.GetComponent<FoeAttack>().enabled=false;
            target.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Debug.DrawLine(position, target.transform.position, color, 1);

            //Move toward the target, pointing at it and then up
            var difference = target.transform.position - position;
            var angledir = difference.normalized;
            // Atan2 measures from +x, and subtracting 90 aims the up axis at the target. A target
            // straight above gives 90 - 90 = 0.
            var angle = Mathf.Atan2(angledir.y, angledir.x) * Mathf.Rad2Deg - 90;
            // Two waypoints per target: turn in place, then travel to it.
            attackRoute.Add(position, angle);
            attackRoute.Add(target.transform.position, angle);
            position = target.transform.position;
            ++killed;
        }

        //Return to start position
        attackRoute.Add(position, Vector3.Angle(direction, thTransform.position - position));
        attackRoute.Add(thTransform.position, Vector3.Angle(direction, thTransform.position - position));
        attackRoute.SetInterval(0.25f);
        // With no foes the route is skipped, but charge is still reset and input restored.
        if (killed > 0)
        {
            yield return (StartCoroutine(attackRoute.Run()));
        }

        //Clean up
        charge = 0;
        controller.enabled = true; 
    }
    //Destroy the target foe
    protected override void OnHitFoe(GameObject foe)
    {
        foe.SendMessage("Hurt", true);
    }
}
