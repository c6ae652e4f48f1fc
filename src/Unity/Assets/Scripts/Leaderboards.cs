/*
 * Keeps the best endurance time and kill count as strings, persisted through PlayerPrefs. Load
 * pulls stored values over the defaults. SetHighScore replaces an entry only when the new value is
 * strictly higher, and Save writes every entry back.
 */
using UnityEngine;
using System.Collections;

public static class Leaderboards {
    public class Entry {
        public string key;
        public object value;
        public Entry(string key, object value) {
            this.key = key;
            this.value = value;
        }
    }

    static Leaderboards() {
        // Static field initializers run before this body, so this list with both default entries
        // replaces the empty one declared below.
        bestScores = new ArrayList();
        bestScores.Add(new Entry("HighScore.EnduranceTime", "0"));
        bestScores.Add(new Entry("HighScore.FoesKilled", "0"));
    }

    private static ArrayList bestScores = new ArrayList();

    public static void Load() {
        foreach (Entry entry in bestScores) {
            // Keys missing from PlayerPrefs keep their current value, which is "0" on a first run.
            if (PlayerPrefs.HasKey(entry.key))
                entry.value = PlayerPrefs.GetString(entry.key);
        }
    }
    public static void Save() {
        foreach (Entry entry in bestScores) {
            PlayerPrefs.SetString(entry.key, entry.value as string);
        }
    }

    public static bool SetHighScore(string key, string value) {
        foreach (Entry entry in bestScores) {
            if (entry.key == key) {
                string current = entry.value as string;
                // The comparison is numeric after parsing, so "12" beats "9", and an equal value
                // does not replace the entry. An unknown key returns false.
                if (current == null || float.Parse(current) < float.Parse(value)) {
                    entry.value = value;
                    return true;
                }
            }
        }
        return false;
    }
    
    public static string GetHighScore(string key) {
        foreach (Entry entry in bestScores) {
            if (entry.key == key)
                return entry.value as string;
        }
        // Unknown keys read as "0".
        return "0";
    }
}
