/*
 * HUD gauge for the current helmet's charge, tinted with the helmet sprite's color;
 * UpdateHelmetInfo and UpdateHelmetCharge arrive as messages by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChargeTank : MonoBehaviour {
    Image chargeDisplay;
	// Use this for initialization
	void Start () {
        chargeDisplay = transform.FindChild("Charge").GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void UpdateHelmetInfo(HelmetBehavior helmetData)
    {
        chargeDisplay.color = helmetData.gameObject.GetComponent<SpriteRenderer>().color;
    }

    void UpdateHelmetCharge(float charge)
    {
        // 255 counts as full; a charge of 127.5 gives fillAmount 0.5.
        chargeDisplay.fillAmount = charge / 255;
    }
}
