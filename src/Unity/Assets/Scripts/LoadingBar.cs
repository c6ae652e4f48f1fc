/*
 * Mirrors ResourceLibrary's load progress and message each frame into the anchor of a Bar child
 * and the text of a Text child.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour {
    
    public float progress = 0;
    private RectTransform progressBar;
    private UnityEngine.UI.Text progressText;

    void Start () {
        progressBar = transform.FindChild("Bar").GetComponent<RectTransform>();
        progressText = transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>();
    }

    void Update () {
        // loadProgress is divided by 100, e.g. 40 puts the bar's top anchor at 0.4 of its parent's
        // height.
        progressBar.anchorMax = new Vector2(0, ResourceLibrary.loadProgress/100f);
        progressText.text = ResourceLibrary.loadMessage;
    }
}
