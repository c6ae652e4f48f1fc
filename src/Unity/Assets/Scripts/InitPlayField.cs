/*
 * Sets up a round of play: resets the stats, spawns the TreeHopper, starts the music, builds an
 * inner and an outer polygon fence, and starts the foe spawner. The spawner gets a band that keeps
 * 20% of the span clear of each fence.
 */
using UnityEngine;

public class InitPlayField : MonoBehaviour {

    public PhysicsMaterial2D fenceMaterial;
    public int edges = 8;
    public float innerBorder = 3;
    public float outerBorder = 27;

    void Start () {
        // Runs first so the stats and the HUD reference are fresh for this round.
        GameStats.Init();
        Instantiate(ResourceLibrary.GetResource<GameObject>("TreeHopper"), new Vector3(6.0f, 0.0f, 0.0f), Quaternion.identity);
        Camera.main.GetComponent<AudioSource>().clip = ResourceLibrary.GetResource<AudioClip>("BGMSandbox");
        Camera.main.GetComponent<AudioSource>().Play();
        EdgeCollider2D fenceInner = gameObject.AddComponent<EdgeCollider2D>();
        EdgeCollider2D fenceOuter = gameObject.AddComponent<EdgeCollider2D>();
        Vector2[] vertsInner = new Vector2[edges+1];
        Vector2[] vertsOuter = new Vector2[edges*2+1];
        // Set up inner fence
        for (int i = 0; i < edges; ++i) {
            float delta = 2.0f * Mathf.PI / edges;
            // With 8 edges, vertices are 45 degrees apart on a circle of radius innerBorder.
            vertsInner[i] = new Vector2(Mathf.Cos(delta * i), Mathf.Sin(delta * i)) * innerBorder;
        }
        // Repeating the first point closes the loop, hence edges+1 points.
        vertsInner[edges] = vertsInner[0];
        // Set up outer fence
        for (int i = 0; i < edges * 2; ++i) {
            // The outer fence uses twice as many edges, so 16 sides by default.
            float delta = 2.0f * Mathf.PI / (edges*2);
            vertsOuter[i] = new Vector2(Mathf.Cos(delta * i), Mathf.Sin(delta * i)) * outerBorder;
        }
        vertsOuter[2 * edges] = vertsOuter[0];
        // Add the colliders
        fenceInner.isTrigger = true;
        fenceInner.points = vertsInner;
        fenceOuter.points = vertsOuter;
        fenceOuter.sharedMaterial = fenceMaterial;
        FoeSpawner fs = GetComponent<FoeSpawner>();
        float radSpan = outerBorder - innerBorder;
        // With borders 3 and 27 the span is 24, so foes spawn between 7.8 and 22.2 from the
        // origin.
        fs.SendMessage("Initialize", new float[]{innerBorder + radSpan*0.2f,outerBorder - radSpan*0.2f});
    }

    void Update () {
    }
}
