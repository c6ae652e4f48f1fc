/*
 * Keeps the player's three color tanks (red, green, blue, each 0 to 255) and swaps the helmet
 * child object. AddPixels scales a picked-up color by a streak multiplier, clamps it into the
 * tanks and broadcasts the streak hue to the UI. Every tank change then sends this component to
 * each object tagged ColorTank through UpdateTank. UIColorTank calls EmptyTank and ChangeHelmet by
 * name through SendMessage, and Start must run first so pixels and FX exist.
 */
using System;
using UnityEngine;

public class TreeHopperColorSystem : MonoBehaviour
{

    public const float TANK_MIN = 0;
    public const float TANK_MAX = 255;

    public float[] pixels;
    public GameObject defaultHelmet;

    private ParticleSystem FX;
    private Vector3 lastColor = Vector3.zero;
    private float multiplier = 1;

    void Start()
    {
        FX = GetComponent<ParticleSystem>();
        // Start replaces any pixels array set in the inspector, so all tanks begin at 0.
        pixels = new float[3];
        ChangeHelmet(defaultHelmet);
    }

    void Update()
    {

    }
    public float GetPixelValue(HelmetColorComponent color)
    {
        switch (color)
        {
            case HelmetColorComponent.RED:
                return pixels[0];
            case HelmetColorComponent.GREEN:
                return pixels[1];
            case HelmetColorComponent.BLUE:
                return pixels[2];
            default:
                // -1 is returned only for a value outside the three named components.
                return -1;
        }
    }
    private void EmptyTank(HelmetColorComponent color)
    {
        switch (color)
        {
            case HelmetColorComponent.RED:
                pixels[0] = 0f;
                break;
            case HelmetColorComponent.GREEN:
                pixels[1] = 0f;
                break;
            case HelmetColorComponent.BLUE:
                pixels[2] = 0f;
                break;

        }
        UpdateAllTanks();
    }

    private void AddPixels(Vector3 pix)
    {
        // Same hue means a streak regardless of amount: (10,0,0) then (20,0,0) gives multiplier 2,
        // so the second pickup adds (40,0,0).
        if (pix.normalized == lastColor.normalized)
        {
            multiplier += 1;
        }
        else
        {
            multiplier = 1;
        }
        pix *= multiplier;
        // Normalizing drops the streak scale, so lastColor stays a unit hue for the next
        // comparison and for the UI.
        lastColor = pix.normalized;
        GameStats.uiRoot.BroadcastMessage("UpdateColorStreak", lastColor);

        for (int i = 0; i < 3; i++)
        {
            // Each channel is clamped to TANK_MIN..TANK_MAX, so overflow is lost; for example 250
            // + 40 stays 255.
            pixels[i] = Mathf.Clamp(pixels[i] + pix[i], TANK_MIN, TANK_MAX);
        }
        UpdateAllTanks();
    }

    private void UpdateAllTanks()
    {
        // Tanks are found by tag on each change rather than cached, so tanks created later still
        // receive updates.
        GameObject[] tanks = GameObject.FindGameObjectsWithTag("ColorTank");
        foreach (GameObject tank in tanks)
        {
            tank.SendMessage("UpdateTank", this);
        }
    }

    private void RemoveHelmet()
    {
        ChangeHelmet(defaultHelmet);
    }

    private void ChangeHelmet(GameObject prefab)
    {
        GameObject oldHelmet;
        bool firstHelmet = false;
        try {
            // With no child named Helmet, FindChild yields null and reading gameObject throws;
            // that exception is how the first helmet at Start is detected.
            oldHelmet = transform.FindChild("Helmet").gameObject;
            // Destroy takes effect at the end of the frame, so for a moment the old and new
            // helmets both exist as children.
            Destroy(oldHelmet);

        }
        catch (NullReferenceException)
        {
            Debug.LogWarning("No helmet exists, actually; Go on");
            firstHelmet = true;
        }
        // The sound and the particle burst, tinted from the new prefab's HelmetBehavior, are
        // skipped for the initial helmet.
        if (!firstHelmet)
        {
            AudioSource.PlayClipAtPoint(ResourceLibrary.GetResource<AudioClip>("SFXTransform"), transform.position);
            var behavior = prefab.GetComponent<HelmetBehavior>();
            FX.startColor = behavior.GetColor();
            FX.Emit(100);
        }

        var newHelmet = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
        newHelmet.transform.SetParent(transform);
        // The fixed name lets the next ChangeHelmet find and replace this helmet.
        newHelmet.name = "Helmet";
    }
}
