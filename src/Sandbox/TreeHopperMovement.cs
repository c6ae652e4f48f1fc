/*
 * Drives the player each physics step: vertical input changes a speed capped at topSpeed,
 * horizontal input turns the body, and Rigidbody2D velocity is set along its up direction.
 * SetParameters scales all motion values together, and EndGame disables child colliders and
 * removes helmet behaviors before removing this component.
 */
using UnityEngine;

public class TreeHopperMovement : MonoBehaviour
{
    private float speed;
    public float topSpeed = 5;
    public float acceleration = 1;
    public float torque = 60;

    void Start()
    {
        speed = 1;
    }

    void FixedUpdate()
    {

        //Get inputs
        float yInput = Input.GetAxis("Vertical");
        // Speed is clamped to 0..topSpeed, so backward input only slows the hopper and never
        // reverses it.
        float xInput = Input.GetAxis("Horizontal");

        // Modify speed based on input
        speed = Mathf.Clamp(speed + (acceleration * yInput * Time.fixedDeltaTime), 0, topSpeed);

        // Rotate and accelerate the TreeHopper at each frame
        transform.Rotate(-transform.forward, torque * xInput * Time.fixedDeltaTime);
        GetComponent<Rigidbody2D>().velocity = speed * transform.up;
    }

    public void SetParameters(float scale)
    {
        // Scaling is multiplicative: YellowHelmetBehavior applies 2.0 and later 0.5, and together
        // they restore the earlier values.
        topSpeed *= scale;
        acceleration *= scale;
        torque *= scale;
        speed *= scale;
    }

    private void EndGame()
    {
        AudioSource.PlayClipAtPoint(ResourceLibrary.GetResource<AudioClip>("SFXDeath"), transform.position);
        foreach (Transform child in transform)
        {
            if (child.GetComponent<Collider2D>() != null)
                child.GetComponent<Collider2D>().enabled = false;
            Destroy(child.GetComponent<HelmetBehavior>());
        }
        Destroy(this);
    }
}
