/*
 * Shows elapsed time and kill count on the HUD, calling GameStats.Tick once per frame before
 * reading both values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameStats : MonoBehaviour
{

    public RectTransform timeCanvas;
    public RectTransform killCanvas;

    void Start()
    {
        // References set in the inspector are kept; otherwise the children named Elapsed Time and
        // Kills are used.
        if (timeCanvas == null)
        {
            timeCanvas = transform.FindChild("Elapsed Time") as RectTransform;
        }
        if (killCanvas == null)
        {
            killCanvas = transform.FindChild("Kills") as RectTransform;
        }
    }

    void Update()
    {
        GameStats.Tick();
        var timeContent = timeCanvas.FindChild("Content").GetComponent<Text>();
        timeContent.text = GameStats.GetTime();
        var killContent = killCanvas.FindChild("Content").GetComponent<Text>();
        // Kills are padded to four digits, so 7 shows as 0007.
        killContent.text = string.Format("{0:0000}", GameStats.GetKills(string.Empty));

    }
}
