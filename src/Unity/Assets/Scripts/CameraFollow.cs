/*
 * Keeps the camera centred on the TreeHopper each frame, copying its x and y but keeping the
 * camera's own z so the view depth is unchanged.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    private GameObject treehopper;

    void Start () {
        treehopper = GameObject.FindGameObjectWithTag ("TreeHopper");
    }
    void Update () {
        transform.position = new Vector3 (treehopper.transform.position.x, treehopper.transform.position.y, transform.position.z);
    }

}
