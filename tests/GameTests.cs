/*
 * Tests the game's rules and each of its jobs from the player's side. RuleTests calls the
 * statistics, leaderboard and route helpers directly with no scene. JobTests drives the game
 * through the test Host one frame at a time: it loads scenes, holds buttons and axes, clicks
 * tanks, spawns foes next to the TreeHopper and then reads back scene objects and components.
 * Every test shares static state, such as GameStats, the Host scene and PlayerPrefs, so the
 * assembly attribute runs the tests one at a time. Each job test starts from a fresh scene load so
 * that earlier tests do not leak into it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules that need no scene.
public class RuleTests
{
    /// <summary>
    /// The expected text fits 50 ticks a second: 3260 ticks is 65.2 seconds, which shows as
    /// 00:01:05 because the leftover fraction does not round up. Kills are counted under the
    /// object's name and in total.
    /// </summary>
    [Fact]
    public void GameStatsCountsTimeAndKills()
    {
        GameStats.Init();
        for (int i = 0; i < 3260; i++) GameStats.Tick();
        Assert.Equal("00:01:05", GameStats.GetTime());
        GameStats.RecordKill(new GameObject("Blob"));
        GameStats.RecordKill(new GameObject("Blob"));
        GameStats.RecordKill(new GameObject("Slug"));
        Assert.Equal(2, GameStats.GetKills("Blob"));
        Assert.Equal(1, GameStats.GetKills("Slug"));
        Assert.Equal(3, GameStats.GetKills());
    }

    /// <summary>
    /// SetHighScore returns true only when the new score beats the stored one, so 3 replaces 0 and
    /// 2 is refused. The 9 is never saved, so Load brings back the saved 3.
    /// </summary>
    [Fact]
    public void LeaderboardsKeepOnlyAHigherScore()
    {
        PlayerPrefs.SetString("HighScore.FoesKilled", "0");
        Leaderboards.Load();
        Assert.True(Leaderboards.SetHighScore("HighScore.FoesKilled", "3"));
        Assert.False(Leaderboards.SetHighScore("HighScore.FoesKilled", "2"));
        Leaderboards.Save();
        Leaderboards.SetHighScore("HighScore.FoesKilled", "9");
        Leaderboards.Load();
        Assert.Equal("3", Leaderboards.GetHighScore("HighScore.FoesKilled"));
    }

    /// <summary>
    /// Two steps move x to 0.4, so each step here covers a fifth of the leg. The angle takes the
    /// short way from 0 to 350, which is -10 degrees, and 0.4 of that is -4, read back as 356.
    /// After the last position Step returns false and the subject rests at x = 1.
    /// </summary>
    [Fact]
    public void RouteMovesThroughItsPositionsAndAngles()
    {
        var subject = new GameObject("Subject").transform;
        var route = new Route(subject);
        route.Add(new Vector3(0, 0, 0), 0);
        route.Add(new Vector3(1, 0, 0), 350);
        route.SetInterval(0.1f);
        route.Step();
        route.Step();
        Assert.Equal(0.4f, subject.position.x, 3);
        Assert.Equal(356f, subject.eulerAngles.z, 1);
        for (int i = 0; i < 5 && route.Step(); i++) { }
        Assert.False(route.Step());
        Assert.Equal(1f, subject.position.x, 3);
    }
}

// One test a job of the game, played through the player's own assets and scenes.
public class JobTests
{
    /// <summary>
    /// Player.Setup runs once per test class, before any job test uses the Host.
    /// </summary>
    static JobTests() { Player.Setup(); }

    static void Play(int frames) { for (int i = 0; i < frames; i++) Host.Frame(); }
    /// <summary>
    /// Holds the button for exactly one frame, so code that reads a single press sees it once.
    /// </summary>
    static void Press(string button) { Host.SetButton(button, true); Play(1); Host.SetButton(button, false); }
    /// <summary>
    /// Returns the first scene object with that name, or null when there is none.
    /// </summary>
    static GameObject Find(string name) { return Host.scene.FirstOrDefault(g => g.name == name); }
    static GameObject TreeHopper { get { return GameObject.FindGameObjectWithTag("TreeHopper"); } }
    static GameObject Helmet { get { return TreeHopper.transform.FindChild("Helmet").gameObject; } }
    static TreeHopperMovement Movement { get { return TreeHopper.GetComponent<TreeHopperMovement>(); } }
    static Image Pixels(string tank) { return Find(tank).transform.FindChild("Pixels").GetComponent<Image>(); }

    /// <summary>
    /// Starts play the way a player does: the title scene, one Fire1 press, then two frames for the
    /// play field to come up.
    /// </summary>
    static void NewGame()
    {
        Host.LoadLevel("Title Screen");
        Press("Fire1");
        Play(2);
    }

    /// <summary>
    /// Places the foe relative to the TreeHopper's current position. It renames the clone to the
    /// bare resource name, so name checks and kill counts see it under that name.
    /// </summary>
    static GameObject Spawn(string foe, Vector3 offset)
    {
        var g = (GameObject)Object.Instantiate(ResourceLibrary.GetResource<GameObject>(foe), TreeHopper.transform.position + offset, Quaternion.identity);
        g.name = foe;
        return g;
    }

    static void Wear(string helmet)
    {
        // Passes the helmet prefab from the Host's asset table straight to ChangeHelmet, so the
        // test can skip filling a tank. The two frames let the swap take effect.
        TreeHopper.SendMessage("ChangeHelmet", Host.assets[helmet]);
        Play(2);
    }

    [Fact]
    public void Job01_TitleLoadsEverythingAndOpensTheSandboxOrQuits()
    {
        // Cancel on the title quits, and the quit flag is reset so it cannot affect later tests.
        // Fire1 loads every resource to 100 percent before the HUD scene opens.
        Host.LoadLevel("Title Screen");
        Press("Cancel");
        Assert.True(Host.quit);
        Host.quit = false;
        Host.LoadLevel("Title Screen");
        var message = Find("Text").GetComponent<Text>();
        Press("Fire1");
        Assert.Equal("Done", message.text);
        Assert.Equal(100, ResourceLibrary.GetProgress());
        Assert.Equal("Bleep", ResourceLibrary.GetResource<AudioClip>("SFXFillTank").name);
        Assert.NotNull(Find("HUD"));
    }

    [Fact]
    public void Job02_PlayFieldIsLaidOut()
    {
        NewGame();
        // The TreeHopper starts at x = 6. The base has a trigger fence of 9 points starting at x =
        // 3 and a solid fence of 17 points starting at x = 27. One foe is on the field at the
        // start.
        Assert.Equal(6f, TreeHopper.transform.position.x, 3);
        Assert.Equal("DST-AlphaTron", Camera.main.GetComponent<AudioSource>().clip.name);
        var fences = Find("Base").GetComponentsInChildren<EdgeCollider2D>();
        Assert.True(fences[0].isTrigger && fences[0].points.Length == 9 && fences[0].points[0].x == 3);
        Assert.True(!fences[1].isTrigger && fences[1].points.Length == 17 && fences[1].points[0].x == 27);
        Assert.Single(GameObject.FindGameObjectsWithTag("Foe"));
    }

    [Fact]
    public void Job03_FoesSpawnAroundTheBaseFasterAndSlugsJoin()
    {
        NewGame();
        // The high base health keeps the base from falling during a wait that may last up to 400
        // seconds.
        Find("Base").GetComponent<BaseHealth>().health = 1000;
        var spawns = new System.Collections.Generic.List<float>();
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        while (Time.time < 400 && !Host.scene.Any(g => g.name == "Slug"))
        {
            // HashSet.Add returns false for an object it already holds, so each foe is logged
            // once, at the frame it first appears.
            foreach (var foe in GameObject.FindGameObjectsWithTag("Foe").Where(seen.Add))
            {
                spawns.Add(Time.time);
                Assert.InRange(foe.transform.position.magnitude, 7.7f, 22.3f);
            }
            Play(1);
        }
        Assert.Contains(Host.scene, g => g.name == "Slug");
        // The first two spawns come 5 seconds apart. The last gap must be under 4.5 seconds, which
        // shows that spawning speeds up before a slug joins.
        Assert.Equal(5f, spawns[1] - spawns[0], 1);
        Assert.True(spawns[spawns.Count - 1] - spawns[spawns.Count - 2] < 4.5f);
    }

    [Fact]
    public void Job04_SteeringSpeedsTurnsAndTheCameraFollows()
    {
        NewGame();
        Host.SetAxis("Vertical", 1);
        // 250 frames of full throttle must reach the top speed of 5. 300 frames of reverse then
        // bring the TreeHopper to a stop rather than backing it up.
        Play(250);
        Assert.Equal(5f, TreeHopper.GetComponent<Rigidbody2D>().velocity.y, 2);
        Host.SetAxis("Vertical", -1);
        Play(300);
        Assert.Equal(0f, ((Vector3)TreeHopper.GetComponent<Rigidbody2D>().velocity).magnitude, 3);
        Host.SetAxis("Vertical", 0);
        Host.SetAxis("Horizontal", 1);
        Play(50);
        Host.SetAxis("Horizontal", 0);
        // 50 frames of right steering turn the heading from 0 to 300, which is 60 degrees
        // clockwise.
        Assert.Equal(300f, TreeHopper.transform.eulerAngles.z, 0);
        Assert.Equal(TreeHopper.transform.position.y, Camera.main.transform.position.y);
    }

    [Fact]
    public void Job05_FoesTakeAColourHeadForTheBaseAndExplodeThere()
    {
        NewGame();
        // Twenty blobs are spawned far off only to sample their random colours. They are destroyed
        // before they can reach the base.
        var colours = Enumerable.Range(0, 20).Select(i => Spawn("Blob", new Vector3(-30, 0, 0))).ToList();
        var blob = Spawn("Blob", new Vector3(-6, -5, 0));
        Play(1);
        Assert.True(colours.Select(g => g.GetComponent<SpriteRenderer>().color).Distinct().Count() > 1);
        colours.ForEach(g => Object.Destroy(g));
        // A speed of 1 upward shows that the blob heads for the base. It swells past scale 1.5
        // before it explodes, and one explosion takes the base from 4 to 3.
        Assert.Equal(1f, blob.GetComponent<Rigidbody2D>().velocity.y, 3);
        float swell = 0;
        for (int i = 0; i < 250; i++)
        {
            Play(1);
            if (blob != null) swell = Mathf.Max(swell, blob.transform.localScale.x);
        }
        Assert.True(blob == null && swell > 1.5f);
        Assert.Equal(3, Find("Base").GetComponent<BaseHealth>().health);
    }

    [Fact]
    public void Job06_HitFoesLoseALifeOrDieAndYieldPixels()
    {
        NewGame();
        var slug = Spawn("Slug", new Vector3(-15, 0, 0));
        Play(1);
        // Hurt(false) costs a slug one of its two lives and turns its collider off for a short
        // time. The collider is back within 60 frames.
        slug.SendMessage("Hurt", false);
        Assert.Equal(1, slug.GetComponent<FoeColorAspect>().life);
        Assert.False(slug.GetComponent<Collider2D>().enabled);
        Play(60);
        Assert.True(slug.GetComponent<Collider2D>().enabled);
        var blob = Spawn("Blob", new Vector3(0, 1, 0));
        var colour = blob.GetComponent<SpriteRenderer>();
        // The loot value is read before the blob touches the TreeHopper and is destroyed. The
        // green pixels gained equal the blob's green channel times that value.
        float loot = blob.GetComponent<FoeColorAspect>().lootValue;
        Play(2);
        Assert.True(blob == null);
        Assert.Equal(1, GameStats.GetKills("Blob"));
        Assert.Contains(Host.scene, g => g.name == "Explosion" && g.transform.parent == null);
        Assert.Equal(colour.color.g * loot, TreeHopper.GetComponent<TreeHopperColorSystem>().pixels[1], 3);
    }

    [Fact]
    public void Job07_PixelsFillTheTanksWithStreaks()
    {
        NewGame();
        var pixels = TreeHopper.GetComponent<TreeHopperColorSystem>().pixels;
        TreeHopper.SendMessage("AddPixels", new Vector3(0, 0, 50));
        TreeHopper.SendMessage("AddPixels", new Vector3(0, 0, 50));
        TreeHopper.SendMessage("AddPixels", new Vector3(200, 0, 0));
        // Pixels are kept in red, green, blue order. Two blue adds of 50 in a row total 150, not
        // 100, so repeating a colour adds more than its raw amount.
        Assert.Equal(new[] { 200f, 0, 150 }, pixels);
        // The magenta tank shows the mean of red and blue: (200 + 150) / 2 = 175, out of 255.
        Assert.Equal(175f / 255, Pixels("Magenta").fillAmount, 4);
        Assert.Equal(new Color(1, 0, 0, 0.25f), Find("Streak Indicator").GetComponent<Image>().color);
        TreeHopper.SendMessage("AddPixels", new Vector3(100, 0, 0));
        // Adding 100 to 200 red caps the tank at 255. The full tank then cycles its colour from
        // frame to frame, while the partly filled blue tank stays plain blue.
        Assert.Equal(1f, Pixels("Red").fillAmount);
        var shades = Enumerable.Range(0, 20).Select(i => { Play(1); return Pixels("Red").color; }).ToList();
        Assert.True(shades.Distinct().Count() > 10);
        Assert.Equal(Color.blue, Pixels("Blue").color);
    }

    [Fact]
    public void Job08_ClickingAFullTankPutsOnItsHelmet()
    {
        NewGame();
        TreeHopper.SendMessage("AddPixels", new Vector3(255, 0, 0));
        // Only the red tank is full, so clicking the empty green tank leaves the plain
        // HelmetBehavior on. IsType checks the exact type, not a subclass.
        Host.Click("Green");
        Play(2);
        Assert.IsType<HelmetBehavior>(Helmet.GetComponent<HelmetBehavior>());
        Host.Click("Red");
        Play(2);
        // Putting on the red helmet empties the red tank.
        Assert.Equal(0, TreeHopper.GetComponent<TreeHopperColorSystem>().pixels[0]);
        Assert.IsType<RedHelmetBehavior>(Helmet.GetComponent<HelmetBehavior>());
    }

    [Fact]
    public void Job09_HelmetHudShowsTheHelmetUntilItsChargeRunsOut()
    {
        NewGame();
        Wear("RedHelmet");
        Play(100);
        var red = (GameObject)Host.assets["RedHelmet"];
        Assert.Equal(red.GetComponent<HelmetBehavior>().description, Find("Description").GetComponent<Text>().text);
        Assert.Same(red.GetComponent<SpriteRenderer>().sprite, Find("Helmet Pic").GetComponent<Image>().sprite);
        var charge = Find("Charge").GetComponent<Image>();
        Assert.Equal(Color.red, charge.color);
        // The charge falls from 255 to 235 in 100 frames, which is 10 a second at 50 frames a
        // second. It is spent well within the next 1250 frames, and then the plain helmet returns
        // and the charge bar turns black.
        Assert.Equal(235f / 255, charge.fillAmount, 2);
        Play(1250);
        Assert.IsType<HelmetBehavior>(Helmet.GetComponent<HelmetBehavior>());
        Assert.Equal(Color.black, charge.color);
    }

    [Fact]
    public void Job10_RedKillsWithOneHit()
    {
        NewGame();
        Wear("RedHelmet");
        var slug = Spawn("Slug", new Vector3(0, 1, 0));
        Play(2);
        // A slug needs two normal hits, but one touch while the red helmet is on destroys it.
        Assert.True(slug == null);
    }

    [Fact]
    public void Job11_GreenIsFasterWhileWorn()
    {
        NewGame();
        Wear("GreenHelmet");
        // Top speed rises from 5 to 10 only while the green helmet is worn.
        Assert.Equal(10f, Movement.topSpeed);
        Wear("RedHelmet");
        Assert.Equal(5f, Movement.topSpeed);
    }

    [Fact]
    public void Job12_BlueHurtsEveryFoeWithinItsSplash()
    {
        NewGame();
        Wear("BlueHelmet");
        var hit = Spawn("Slug", new Vector3(0, 1, 0));
        var near = Spawn("Slug", new Vector3(2.5f, 0, 0));
        var far = Spawn("Slug", new Vector3(0, -5, 0));
        Play(2);
        // The touched slug and the slug 2.5 away each lose one life, going from 2 to 1. The slug 5
        // away is out of the splash and keeps both lives.
        Assert.Equal(new[] { 1f, 1, 2 }, new[] { hit, near, far }.Select(s => s.GetComponent<FoeColorAspect>().life));
    }

    [Fact]
    public void Job13_CyanDashesThroughTheFoesNearBy()
    {
        NewGame();
        Wear("CyanHelmet");
        var near = new[] { Spawn("Slug", new Vector3(3, 0, 0)), Spawn("Slug", new Vector3(-2, 3, 0)) };
        var far = Spawn("Slug", new Vector3(0, -8, 0));
        Play(1);
        Press("Fire1");
        // Movement is off while the dash runs. The slugs at distances 3 and about 3.6 are
        // destroyed, the slug 8 away survives, and movement comes back.
        Assert.False(Movement.enabled);
        Play(60);
        Assert.True(near.All(s => s == null) && far != null && Movement.enabled);
    }

    [Fact]
    public void Job14_YellowRamsWhileFire1IsHeld()
    {
        NewGame();
        Wear("YellowHelmet");
        Host.SetButton("Fire1", true);
        Play(2);
        Assert.Equal(10f, Movement.topSpeed);
        var slug = Spawn("Slug", new Vector3(0, 1, 0));
        Play(2);
        Host.SetButton("Fire1", false);
        Play(1);
        Assert.True(slug == null);
        // Ramming lasts only while Fire1 is held. It raises top speed to 10 and costs charge, and
        // letting go brings the speed back to 5.
        Assert.True(Helmet.GetComponent<HelmetBehavior>().GetCharge() < 255);
        Assert.Equal(5f, Movement.topSpeed);
    }

    [Fact]
    public void Job15_MagentaFiresAMissileThatBursts()
    {
        NewGame();
        Wear("MagentaHelmet");
        var blob = Spawn("Blob", new Vector3(2.5f, 2, 0));
        Press("Fire1");
        // The missile is looked up right after the press, while it still has its clone name.
        var missile = Find("Missile(Clone)");
        Play(45);
        Assert.True(blob != null);
        Play(10);
        // The blob 2.5 across and 2 up survives the first 45 frames and is gone by frame 55. The
        // missile itself is destroyed by frame 105.
        Assert.True(blob == null);
        Play(50);
        Assert.True(missile == null);
    }

    [Fact]
    public void Job16_WhiteDashesThroughEveryFoeThenGoesBack()
    {
        NewGame();
        var foes = new[] { Spawn("Blob", new Vector3(-4, 0, 0)), Spawn("Blob", new Vector3(0, -8, 0)) };
        // White needs all three tanks full. The dash also clears the foe that was on the field
        // from the start.
        TreeHopper.SendMessage("AddPixels", new Vector3(255, 255, 255));
        Host.Click("White");
        Play(2);
        Assert.IsType<WhiteHelmetBehavior>(Helmet.GetComponent<HelmetBehavior>());
        Play(150);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Foe"));
        Assert.True(foes.All(f => f == null) && Movement.enabled);
        Assert.IsType<HelmetBehavior>(Helmet.GetComponent<HelmetBehavior>());
    }

    [Fact]
    public void Job17_HudShowsTimeAndKills()
    {
        NewGame();
        GameObject.FindGameObjectWithTag("Foe").SendMessage("Hurt", true);
        Play(100);
        // 100 frames show as two seconds. The kill count is padded to four digits.
        Assert.Equal("00:00:02", Find("Elapsed Time").transform.FindChild("Content").GetComponent<Text>().text);
        Assert.Equal("0001", Find("Kills").transform.FindChild("Content").GetComponent<Text>().text);
    }

    [Fact]
    public void Job18_TheBaseFallsAfterFourAttacks()
    {
        NewGame();
        var baseZone = Find("Base");
        // Three attacks leave the game running. The fourth removes the TreeHopper's movement and
        // freezes the foes, and the report appears between 145 and 150 frames later.
        for (int i = 0; i < 3; i++) baseZone.SendMessage("Hurt");
        Play(1);
        Assert.NotNull(Movement);
        baseZone.SendMessage("Hurt");
        Play(1);
        Assert.Null(Movement);
        Assert.Equal(Vector2.zero, GameObject.FindGameObjectWithTag("Foe").GetComponent<Rigidbody2D>().velocity);
        Play(145);
        Assert.Null(Find("Report"));
        Play(5);
        Assert.NotNull(Find("Report"));
    }

    [Fact]
    public void Job19_GameOverReportsKillsTimeAndBestScores()
    {
        NewGame();
        GameObject.FindGameObjectWithTag("Foe").SendMessage("Hurt", true);
        PlayerPrefs.SetString("HighScore.FoesKilled", "0");
        PlayerPrefs.SetString("HighScore.EnduranceTime", "1000");
        Host.LoadLevel("Game Over");
        Play(1);
        // One kill beats the stored best of 0 and gets [BEST!]. A zero time does not beat 1000, so
        // it gets no tag. PlayerPrefs are written to PlayerPrefs.txt as key=value lines.
        Assert.Equal("DEFENSE REPORT\n\nThreats Eliminated\n0001 [BEST!]\n\nTime Endured\n00:00:00", Find("Report").GetComponent<Text>().text);
        Assert.Contains("HighScore.FoesKilled=1", File.ReadAllLines("PlayerPrefs.txt"));
        Host.LoadLevel("Game Over");
        Play(1);
        // The second report sees 1 already stored as the best, so it gets no tag.
        Assert.DoesNotContain("[BEST!]", Find("Report").GetComponent<Text>().text);
    }

    [Fact]
    public void Job20_GameOverPlaysAgainOrGoesBackToTheTitle()
    {
        NewGame();
        GameObject.FindGameObjectWithTag("Foe").name = "Slug";
        GameObject.FindGameObjectWithTag("Foe").SendMessage("Hurt", true);
        Host.LoadLevel("Game Over");
        // From Game Over, Fire1 starts a new game and Cancel goes back to the title.
        Press("Fire1");
        Assert.NotNull(Find("HUD"));
        Host.LoadLevel("Game Over");
        Press("Cancel");
        Assert.NotNull(Find("Title"));
        Press("Fire1");
        Play(2);
        Assert.NotNull(Find("HUD"));
        // Starting a new game from the title sets the kill count back to zero.
        Assert.Equal(0, GameStats.GetKills());
    }
}
