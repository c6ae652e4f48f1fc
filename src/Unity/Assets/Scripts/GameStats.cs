/*
 * Holds the current run's statistics for any script to read: elapsed physics time, kill counts per
 * foe name, and the HUD object that helmets report to. Init resets them at the start of play. Tick
 * must be called each physics step for the clock to advance.
 */
using UnityEngine;
using System.Collections;

public static class GameStats {

    private static float elapsedTime = 0;
    private static Hashtable killedFoes = new Hashtable();
    public static GameObject uiRoot;
    public static GameObject[] foeTypes;

    public static void Init() {
        uiRoot = GameObject.FindGameObjectWithTag("HUD");
        elapsedTime = 0;
        killedFoes.Clear();
        // Seeds the Blob count so it reads 0 even before the first kill.
        killedFoes["Blob"] = 0;
    }

    public static void Tick() {
        elapsedTime += Time.fixedDeltaTime;
    }
    
    public static void RecordKill(GameObject foe) {
        string name = foe.name;
        if (killedFoes.ContainsKey(name)) {
            killedFoes[name] = ((int) killedFoes[name]) + 1;
        } else {
            killedFoes[name] = 1;
        }
    }
   
    public static int GetKills(string type = "") {
        // An unknown or empty type falls through to the sum over all kinds.
        if (killedFoes.ContainsKey(type))
            return (int) killedFoes[type];
        int total = 0;
        foreach (DictionaryEntry de in killedFoes)
            total += (int) de.Value;
        return total;
    }
    
    public static string GetTime() { // Returns a string containing a human readable version of the time (hh:mm:ss)
        // Example: 3725 seconds gives 01:02:05.
        return string.Format("{0:00}:{1:00}:{2:00}", Mathf.FloorToInt(elapsedTime / 3600), Mathf.FloorToInt(elapsedTime / 60) % 60, Mathf.FloorToInt(elapsedTime % 60));
    }
    
    public static float GetSeconds() {
        return elapsedTime;
    }
}
