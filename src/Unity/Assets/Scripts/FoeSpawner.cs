/*
 * Spawns foes without end in a ring around the world origin, once Initialize has been sent the
 * ring limits. Each round picks a distance, an angle and a foe type, then waits. After each wait
 * the interval shortens, the ring widens inward and later foe types become reachable.
 */
using UnityEngine;
using System.Collections;

public class FoeSpawner : MonoBehaviour {
    public GameObject[] foes;
    public float innerLimit;
    public float outerLimit = 1.0f;
    private float spawnInterval;
    private float spawnClamp;
    private float spawnMaxFoe;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }
    
    void Initialize(float[] limits) {
        // The order of the two limits does not matter; min and max sort them.
        innerLimit = Mathf.Min(limits);
        outerLimit = Mathf.Max(limits);
        spawnInterval = 5.0f;
        spawnClamp = 1.0f;
        spawnMaxFoe = 0.5f;
        Debug.Log(string.Format("Base Parameters: SpawnLimits [{0}:{1}]", innerLimit, outerLimit));
        StartCoroutine("SpawnLoop");
    }

    // This function is a coroutine. It runs until the object that
    // contains this script is destroyed.
    IEnumerator SpawnLoop () {
        while (true) {
            // spawnClamp starts at 1, so early foes appear at outerLimit. Multiplying it by 0.9
            // each round lowers the minimum distance toward innerLimit.
            float spawnDistance = Random.Range(Mathf.Lerp(innerLimit, outerLimit, spawnClamp), outerLimit);
            // The integer overload returns whole degrees from 0 to 359.
            float spawnAngle = Random.Range(0, 360)*Mathf.Deg2Rad;
            Vector3 spawnPoint = new Vector3(Mathf.Cos(spawnAngle), Mathf.Sin(spawnAngle))*spawnDistance;
            // spawnMaxFoe starts at 0.5 and grows 5% per spawn, so index 1 first becomes possible
            // on the sixteenth spawn (0.5·1.05^15 ≈ 1.04). The cap just under foes.Length keeps
            // the index in range.
            GameObject foeType = foes[Mathf.FloorToInt(Random.Range(0.0f, spawnMaxFoe))];
            Debug.Log(string.Format("Spawn {0} at {1}[{2}]", foeType.name, spawnPoint, spawnPoint.magnitude));
            GameObject newFoe = (GameObject) Instantiate(foeType, spawnPoint, Quaternion.identity);
            newFoe.name = foeType.name;
            yield return new WaitForSeconds(spawnInterval);
            // Shrinks 1% per spawn from 5 s and reaches the 1 s floor after about 160 spawns.
            spawnInterval = Mathf.Clamp(spawnInterval * 0.99f, 1.0f, 5.0f);
            spawnClamp = Mathf.Clamp01(spawnClamp * 0.9f);
            spawnMaxFoe = Mathf.Clamp(spawnMaxFoe * 1.05f, 0.0f, foes.Length - 0.001f);
        }
    }
}
