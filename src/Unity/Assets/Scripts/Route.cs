/*
 * Moves a Transform along waypoints, each a Vector4 of position plus z rotation in degrees,
 * interpolating at a fixed time per segment. Build it with Add, set the subject and timing, then
 * run Run as a coroutine; each Step advances one physics step. progress is never reset, so a Route
 * plays through only once.
 */
using UnityEngine;
using System.Collections;

public class Route {

    private ArrayList instants;
    private float segmentInterval = 0.1f;
    private float progress;
    private Transform subject;

    public Route() {
        instants = new ArrayList();
    }

    public Route(Transform t) {
        instants = new ArrayList();
        subject = t;
    }

    public Route(Vector4 P0) {
        instants = new ArrayList();
        instants.Add(P0);
    }

    public Route(Transform t, Vector4 P0) {
        instants = new ArrayList();
        subject = t;
        instants.Add(P0);
    }

    public void Add(Vector4 P) {
        instants.Add(P);
    }

    public void Add(Vector3 pos, float angle) {
        instants.Add(new Vector4(pos.x, pos.y, pos.z, angle));
    }

    public void Add(Vector2 pos, float angle) {
        instants.Add(new Vector4(pos.x, pos.y, 0.0f, angle));
    }

    public void Add(float x, float y, float z, float angle) {
        instants.Add(new Vector4(x, y, z, angle));
    }

    public void Add(float x, float y, float angle) {
        instants.Add(new Vector4(x, y, 0.0f, angle));
    }

    public void SetSubject(Transform t) {
        subject = t;
    }

    public void SetInterval(float i) {
        segmentInterval = Mathf.Abs(i);
    }

    public void SetDuration(float t) {
        // Time is divided by waypoint count, not segment count, so 5 waypoints over 1 s give 0.2 s
        // segments and a 0.8 s run.
        segmentInterval = t / instants.Count;
    }

    public IEnumerator RunFor(Transform t) {
        SetSubject(t);
        return Run();
    }

    public IEnumerator Run() {
        while (Step())
            yield return new WaitForFixedUpdate();
        yield break;
    }

    public bool Step() {
        // Progress is clamped to the full length of (count-1) segments.
        progress = Mathf.Clamp(progress + Time.fixedDeltaTime, 0.0f, segmentInterval * (instants.Count - 1));
        // Example: interval 0.2 and progress 0.5 give segment 2.5, halfway between waypoints 2 and
        // 3.
        float segment = progress / segmentInterval;
        int index = Mathf.FloorToInt(segment);
        Vector3 position;
        float rotation;
        // At the end the index lands on the last waypoint, which has no successor, so it is used
        // as is.
        if (index == instants.Count - 1) {
            Vector4 P = (Vector4) instants[index];
            position = P;
            rotation = P[3];
        }
        else {
            Vector4 P1 = (Vector4) instants[index];
            Vector4 P2 = (Vector4) instants[index+1];
            position = Vector3.Lerp(P1, P2, segment - index);
            // LerpAngle turns the short way round, e.g. from 350 to 10 degrees through 0.
            rotation = Mathf.LerpAngle(P1[3], P2[3], segment - index);
        }
        subject.position = position;
        subject.rotation = Quaternion.Euler(0.0f, 0.0f, rotation);
        // Returns false once the end is reached, which ends Run.
        return progress < segmentInterval * (instants.Count - 1);
    }
}
