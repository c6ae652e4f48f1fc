/*
 * Info panel showing the current helmet's sprite and description, plus a translucent swatch of the
 * last color streak. It reacts to the UpdateColorStreak message broadcast by TreeHopperColorSystem
 * and to UpdateHelmetInfo messages.
 */
using UnityEngine;
using UnityEngine.UI;

//Displays helmet info to user
public class UIInfoPanel : MonoBehaviour
{

    private Image helmetImage;
    private Image streakDisplay;
    private Text helmetDescription;

    void Start()
    {
        streakDisplay = transform.FindChild("Streak Indicator").GetComponent<Image>();
        // The swatch stays fully transparent until the first streak arrives.
        streakDisplay.color=Vector4.zero;
        helmetImage = transform.FindChild("Helmet Pic").GetComponent<Image>();
        helmetDescription = transform.FindChild("Description").GetComponent<Text>();
    }
    void Update()
    {
        // Spins the helmet picture at 60 degrees per second regardless of frame rate.
        helmetImage.rectTransform.Rotate(-Vector3.forward, 60 * Time.deltaTime);
    }

    //React to picked up color
    void UpdateColorStreak(Vector3 color)
    {
        // The unit hue becomes RGB at quarter opacity; a red streak (1,0,0) shows as red with
        // alpha 0.25.
        streakDisplay.color = new Color(color[0], color[1], color[2], 0.25f);
    }

    //React to picked up helmet
    void UpdateHelmetInfo(HelmetBehavior helmetData)
    {
        helmetImage.sprite= helmetData.gameObject.GetComponent<SpriteRenderer>().sprite;
        helmetDescription.text = helmetData.description;
    }

}
