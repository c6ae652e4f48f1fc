/*
 * Title screen: Fire1 loads all resources and then opens the Sandbox scene, while Cancel quits.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour
{
    public GameObject loadBar;


    void Start()
    {
        // Resetting progress to 0 reopens the check below, which starts a load only while progress
        // is 0.
        ResourceLibrary.loadProgress = 0;
    }
    void FixedUpdate()
    {
        if (Input.GetButton("Fire1") && ResourceLibrary.GetProgress() == 0)
        {
            loadBar.SetActive(true);
            ResourceLibrary.LoadAll();
            Application.LoadLevel("Sandbox");
        }
        if (Input.GetButton("Cancel"))
        {
            Application.Quit();
        }
    }
}
