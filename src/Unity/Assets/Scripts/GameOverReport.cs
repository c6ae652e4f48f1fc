/*
 * Builds the game-over text from the run's stats and records new bests. Stored bests are loaded
 * before the comparison and saved afterwards, so a result counts as best only against the
 * persisted values.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverReport : MonoBehaviour {

	void Start () {
        Text text = GetComponent<Text>();
        Leaderboards.Load();
        bool newKillCount = Leaderboards.SetHighScore("HighScore.FoesKilled",
            string.Format("{0}", GameStats.GetKills()));
        bool newTimeScore = Leaderboards.SetHighScore("HighScore.EnduranceTime",
            string.Format("{0}", GameStats.GetSeconds()));
        // Kills are zero-padded to four digits, e.g. 7 shows as 0007; [BEST!] marks each record
        // beaten.
        text.text = string.Format(
            "DEFENSE REPORT\n\n" +
            "Threats Eliminated\n{0:0000}{2}\n\n" +
            "Time Endured\n{1}{3}",
            GameStats.GetKills(), GameStats.GetTime(), newKillCount?" [BEST!]":string.Empty, newTimeScore?" [BEST!]":string.Empty);
        Leaderboards.Save();
	}

	void Update () {
	}
}
