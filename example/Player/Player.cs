// The host's part, played here instead of Unity: builds the game's assets and scenes in code,
// loads the title and plays frames on commands typed on standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Setup must run first, since Host.LoadLevel runs the action Setup stored in Host.scenes, and
    /// the dictionary throws for an unknown name. The loop then reads one command per line until
    /// standard input ends or Host.quit is set.
    /// </summary>
    public static void Main()
    {
        Setup();
        Host.LoadLevel("Title Screen");
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) Command(line);
    }

    public static void Setup()
    {
        // Each clip holds only a name and is stored in Host.assets under it, which is where
        // Resources.Load finds it.
        foreach (string clip in new[] { "DST-4Tran", "DST-AlphaTron", "DST-3rdBallad", "Hit", "Explosion", "Death", "Transform", "Bleep" })
            Host.assets[clip] = new AudioClip { name = clip };
        // The plain helmet is kept so its object can become the TreeHopper's default helmet below;
        // both of its charge rates are 0.
        var black = Helmet<HelmetBehavior>("BlackHelmet", Color.black, 0, 0, "Plain helmet: hit a foe to hurt it");
        Helmet<RedHelmetBehavior>("RedHelmet", Color.red, 10, 0, "Red: one hit kills");
        Helmet<GreenHelmetBehavior>("GreenHelmet", Color.green, 10, 0, "Green: twice as fast");
        // Extra component types go in the params list, and the typed result lets the caller set a
        // field that only this behaviour type has.
        Helmet<BlueHelmetBehavior>("BlueHelmet", Color.blue, 10, 0, "Blue: a hit hurts every foe near by", typeof(ParticleSystem)).splashRadius = 3;
        Helmet<CyanHelmetBehavior>("CyanHelmet", Color.cyan, 5, 50, "Cyan: Fire1 dashes through the foes near by",
            typeof(ParticleSystem), typeof(TrailRenderer)).splashRadius = 6;
        Helmet<YellowHelmetBehavior>("YellowHelmet", Color.yellow, 50, 0, "Yellow: hold Fire1 to ram", typeof(TrailRenderer));
        // The missile is made an asset before the magenta helmet refers to it. As an asset it is
        // out of the scene, so it gets no frame callbacks.
        var missile = Host.MakeAsset(new GameObject("Missile", typeof(Rigidbody2D), typeof(ParticleSystem), typeof(SpriteRenderer), typeof(MagentaProjectile)));
        missile.GetComponent<SpriteRenderer>().color = Color.magenta;
        Helmet<MagentaHelmetBehavior>("MagentaHelmet", Color.magenta, 5, 40, "Magenta: Fire1 fires a missile").missilePrefab = missile;
        Helmet<WhiteHelmetBehavior>("WhiteHelmet", Color.white, 10, 0, "White: a dash through every foe");

        var treeHopper = Host.MakeAsset(new GameObject("TreeHopper", typeof(Rigidbody2D), typeof(ParticleSystem), typeof(TreeHopperMovement), typeof(TreeHopperColorSystem)) { tag = "TreeHopper" });
        treeHopper.GetComponent<TreeHopperColorSystem>().defaultHelmet = black.gameObject;
        // Each foe is an asset; Slug, for example, has speed 0.6, loot value 128 and life 2.
        var foes = new[] { Foe("Blob", 1.0f, 85, 1), Foe("Slug", 0.6f, 128, 2) };
        var baseZone = Host.MakeAsset(new GameObject("Base", typeof(InitPlayField), typeof(FoeSpawner), typeof(BaseHealth), typeof(Animator)) { tag = "Base" });
        baseZone.GetComponent<FoeSpawner>().foes = foes;

        // Scene actions run inside Host.LoadLevel after the old root objects are killed and the
        // coroutines, pending destroys and contacts are cleared, so each build starts from an
        // empty scene.
        Host.scenes["Title Screen"] = () =>
        {
            MainCamera(null);
            var loadBar = new GameObject("Loading Bar", typeof(RectTransform), typeof(LoadingBar));
            UI("Bar", loadBar, typeof(Image));
            UI("Text", loadBar, typeof(Text));
            // The bar is deactivated after its children are built, so the whole bar is skipped by
            // Show and the frame callbacks until it is activated.
            loadBar.SetActive(false);
            new GameObject("Title", typeof(TitleScreen)).GetComponent<TitleScreen>().loadBar = loadBar;
        };
        Host.scenes["Sandbox"] = () =>
        {
            UnityEngine.Object.Instantiate(baseZone, Vector3.zero, Quaternion.identity).name = "Base";
            MainCamera(typeof(CameraFollow));
            var hud = new GameObject("HUD", typeof(RectTransform)) { tag = "HUD" };
            // The flags are the red, green and blue parts and match the Color of the same name:
            // for example, Cyan is false, true, true, like (0, 1, 1). Each name plus Helmet must
            // be an asset made above, or Tank's lookup throws.
            Tank(hud, "Red", true, false, false);
            Tank(hud, "Green", false, true, false);
            Tank(hud, "Blue", false, false, true);
            Tank(hud, "Cyan", false, true, true);
            Tank(hud, "Yellow", true, true, false);
            Tank(hud, "Magenta", true, false, true);
            Tank(hud, "White", true, true, true);
            UI("Charge", UI("Charge Tank", hud, typeof(UIChargeTank)), typeof(Image));
            var info = UI("Info Panel", hud, typeof(UIInfoPanel));
            UI("Streak Indicator", info, typeof(Image));
            UI("Helmet Pic", info, typeof(Image));
            UI("Description", info, typeof(Text));
            var stats = UI("Stats", hud, typeof(UIGameStats));
            // Both children are named Content; Show prints them as Elapsed Time/Content and
            // Kills/Content, which keeps them apart.
            UI("Content", UI("Elapsed Time", stats), typeof(Text));
            UI("Content", UI("Kills", stats), typeof(Text));
        };
        Host.scenes["Game Over"] = () =>
        {
            MainCamera(typeof(GameOverScreen));
            new GameObject("Report", typeof(RectTransform), typeof(Text), typeof(GameOverReport));
        };
    }

    // One typed command: hold NAME, release NAME, axis NAME VALUE, play N, click NAME, show.
    public static void Command(string line)
    {
        // The split gives at most two parts, the word and the untouched rest, so 'axis Horizontal
        // -1' gives 'axis' and 'Horizontal -1'.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.Length == 0 ? "" : words[0])
        {
            case "hold": Host.SetButton(arg, true); break;
            case "release": Host.SetButton(arg, false); break;
            case "axis":
                string[] axis = arg.Split(' ');
                Host.SetAxis(axis[0], float.Parse(axis[1]));
                break;
            case "play":
                // Each frame adds 0.02 s, so 'play 50' advances Time.time by one second. A frame
                // that sets Host.quit ends the loop early, and 0 or less plays nothing.
                for (int n = int.Parse(arg); n > 0 && !Host.quit; n--) Host.Frame();
                break;
            case "click":
                // Click returns false when no active object of that name has an EventTrigger.
                if (!Host.Click(arg)) Console.WriteLine("Nothing to click named " + arg);
                break;
            case "show": Show(); break;
            case "": break;
            default: Console.WriteLine("Commands: hold NAME, release NAME, axis NAME VALUE, play N, click NAME, show"); break;
        }
    }

    /// <summary>
    /// Sprites print by their own name, position and colour. Text and Image print under
    /// parent/name, with line breaks in the text shown as ' | '.
    /// </summary>
    static void Show()
    {
        Console.WriteLine(string.Format("-- screen at {0:F2} s --", Time.time));
        foreach (GameObject g in Host.scene.Where(g => g.activeInHierarchy))
        {
            string name = g.transform.parent == null ? g.name : g.transform.parent.name + "/" + g.name;
            var sprite = g.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled)
                Console.WriteLine(string.Format("  {0} at {1} {2}", g.name, g.transform.position, sprite.color));
            if (g.GetComponent<Text>() != null) Console.WriteLine(string.Format("  {0}: {1}", name, g.GetComponent<Text>().text.Replace("\n", " | ")));
            if (g.GetComponent<Image>() != null) Console.WriteLine(string.Format("  {0}: fill {1:F2} {2}", name, g.GetComponent<Image>().fillAmount, g.GetComponent<Image>().color));
        }
    }

    /// <summary>
    /// MakeAsset stores the helmet under its name, such as RedHelmet, which Tank later finds by
    /// colour name plus Helmet.
    /// </summary>
    static T Helmet<T>(string name, Color color, float dischargeRate, float dischargePerUse, string description, params Type[] more) where T : HelmetBehavior
    {
        var helmet = Host.MakeAsset(new GameObject(name, new[] { typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(T) }.Concat(more).ToArray()));
        helmet.GetComponent<SpriteRenderer>().color = color;
        helmet.GetComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        var behavior = helmet.GetComponent<T>();
        behavior.helmetColor = color;
        behavior.dischargeRate = dischargeRate;
        behavior.dischargePerUse = dischargePerUse;
        behavior.description = description;
        return behavior;
    }

    static GameObject Foe(string name, float speed, float lootValue, float life)
    {
        var foe = new GameObject(name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(FoeAttack), typeof(FoeColorAspect)) { tag = "Foe" };
        foe.GetComponent<FoeAttack>().speed = speed;
        foe.GetComponent<FoeColorAspect>().lootValue = lootValue;
        foe.GetComponent<FoeColorAspect>().life = life;
        // The child is attached before MakeAsset, which takes the whole tree out of the scene, so
        // it leaves the scene together with its foe.
        new GameObject("Explosion", typeof(ParticleSystem)).transform.SetParent(foe.transform);
        return Host.MakeAsset(foe);
    }

    static void MainCamera(Type script)
    {
        // A null script, which the title screen passes, is filtered out; Camera.main finds this
        // object by the MainCamera tag.
        new GameObject("Main Camera", new[] { typeof(Camera), typeof(AudioSource), script }.Where(t => t != null).ToArray()) { tag = "MainCamera" };
    }

    static void Tank(GameObject hud, string name, bool red, bool green, bool blue)
    {
        var tank = UI(name, hud, typeof(Image), typeof(EventTrigger), typeof(UIColorTank));
        tank.tag = "ColorTank";
        var control = tank.GetComponent<UIColorTank>();
        control.redComponent = red;
        control.greenComponent = green;
        control.blueComponent = blue;
        control.helmetPrefab = (GameObject)Host.assets[name + "Helmet"];
        UI("Pixels", tank, typeof(Image));
    }

    static GameObject UI(string name, GameObject parent, params Type[] components)
    {
        // RectTransform always comes first and the object is parented at once, so calls nest by
        // passing one result as the next parent.
        var ui = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        ui.transform.SetParent(parent.transform);
        return ui;
    }
}
