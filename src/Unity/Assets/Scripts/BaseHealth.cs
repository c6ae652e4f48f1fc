/*
 * Tracks the base's hit points, mirrors them into the Animator's "Health" parameter, and ends the
 * game when they run out. At zero it halts the TreeHopper and every foe, waits three seconds, then
 * loads the game-over scene.
 */
using UnityEngine;
using System.Collections;

public class BaseHealth : MonoBehaviour {

    private Animator animator;
    public int health = 4;

    void Start () {
        animator = GetComponent<Animator>();
        animator.SetInteger("Health", health);
    }
    void Update () {
    }

    private IEnumerator Hurt() {
        health--;
        animator.SetInteger("Health", health);
        // Only exact zero ends the game, so the default 4 ends it on the fourth hit.
        if (health == 0) {
            GameObject.FindGameObjectWithTag("TreeHopper").SendMessage("EndGame", SendMessageOptions.DontRequireReceiver);
            foreach (GameObject foe in GameObject.FindGameObjectsWithTag("Foe"))
                foe.SendMessage("EndGame", SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(3.0f);
            Application.LoadLevel("Game Over");
        }
    }
}
