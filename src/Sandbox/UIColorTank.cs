using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

//Controls display and interaction for a color tank on the HUD
public class UIColorTank : MonoBehaviour
{
    //Determines the components displayed
    public bool redComponent;
    public bool greenComponent;
    public bool blueComponent;
    //This instance is on for a color cycle
    public bool enabledNow = true;

    private Color baseColor;
    public GameObject helmetPrefab;
    private bool isFull = false;
    private Image UITankBorder;
    private Image UIContents;

    // Use this for initialization
    void Start()
    {
        //Set up display
        UITankBorder = GetComponent<Image>();
        UIContents = transform.FindChild("Pixels").GetComponent<Image>();
        // Each flag sets one channel to 1, so a red plus green tank shows yellow.
        baseColor = new Color(redComponent ? 1 : 0, greenComponent ? 1 : 0, blueComponent ? 1 : 0);
        UITankBorder.color = baseColor;
        // Dividing a Color also halves alpha, so a disabled tank's contents appear dim and half
        // transparent.
        UIContents.color = baseColor/(enabledNow ? 1 : 2);
        UIContents.fillAmount = 0;
        //Set up control
        if (enabledNow)
        {
            //Initialize Event Trigger Component. Add an entry for a pointer click
            EventTrigger trigger = GetComponent<EventTrigger>();
            EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
            triggerEvent.AddListener(OnPointerClick);
            EventTrigger.Entry entry = new EventTrigger.Entry { callback = triggerEvent, eventID = EventTriggerType.PointerClick };
            trigger.triggers.Add(entry);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (enabledNow)
        {
            if (isFull)
            {
                // Parsed as (Time.time % 2) * PI, so the absolute sine peaks at white once per
                // second.
                UIContents.color = Color.Lerp(baseColor, Color.white, Mathf.Abs(Mathf.Sin(Time.time % 2 * Mathf.PI))); // Pulsation of sin wave
            }
            else
            {
                UIContents.color = baseColor;
            }
        }
    }

    //Update the filled amount of the tank
    void UpdateTank(TreeHopperColorSystem system)
    {
        float value = 0;
        int components = 0;
        if (redComponent)
        {
            value += system.GetPixelValue(HelmetColorComponent.RED);
            components += 1;
        }
        if (blueComponent)
        {
            value += system.GetPixelValue(HelmetColorComponent.BLUE);
            components += 1;
        }
        if (greenComponent)
        {
            value += system.GetPixelValue(HelmetColorComponent.GREEN);
            components += 1;
        }
        // Expects at least one component flag. With none set this is 0/0, which gives NaN.
        value = value / components;
        UIContents.fillAmount = value / TreeHopperColorSystem.TANK_MAX;
        // Full only when every selected channel sits exactly at TANK_MAX, which the clamp in
        // AddPixels makes reachable.
        isFull = (value == TreeHopperColorSystem.TANK_MAX);
    }

    //Empty the tank into the tree hopper
    void OnPointerClick(BaseEventData eventData)
    {
        Debug.Log("Clicked " + name);
        // Clicking a partly filled tank does nothing.
        if (isFull)
        {
            UIContents.color = baseColor;
            var treehopper = GameObject.FindGameObjectWithTag("TreeHopper");
            if (redComponent)
            {
                treehopper.SendMessage("EmptyTank", HelmetColorComponent.RED);
            }
            if (greenComponent)
            {
                treehopper.SendMessage("EmptyTank", HelmetColorComponent.GREEN);
            }
            if (blueComponent)
            {
                treehopper.SendMessage("EmptyTank", HelmetColorComponent.BLUE);
            }
            // SendMessage runs synchronously, so the tanks are already empty when the helmet
            // changes.
            treehopper.SendMessage("ChangeHelmet", helmetPrefab);
        }
    }

}
