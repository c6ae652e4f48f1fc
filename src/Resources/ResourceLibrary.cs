/*
 * Loads a fixed list of assets from Unity's Resources folders into a static table keyed by name,
 * then hands them out by name and type. LoadAll runs every load in one synchronous call and sets
 * loadProgress and loadMessage as it goes. TitleScreen reads and resets loadProgress to decide
 * when loading may start. Some entries are stored under a key that differs from their file name,
 * so several keys can share one file, and GetResource works only for keys a Load call has already
 * stored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public static class ResourceLibrary
{
    public static float loadProgress = 0;
    public static string loadMessage = "Loading...";

    /// <summary>
    /// Keys are the names given to Load, not always file names; values are whatever Resources.Load
    /// returned, which is null for a missing asset.
    /// </summary>
    private static Hashtable resources = new Hashtable();//key=name, content=resource

    public static void LoadAll()
    {
        loadMessage = "Start Loading Process";
        // Progress is a percentage set at fixed milestones; because LoadAll runs synchronously, a
        // caller on the same thread only sees 100 once it returns.
        loadProgress = 1;

        loadMessage = "Loading Player Character";
        Load("TreeHopper");
        Load("BlackHelmet");
        Load("RedHelmet");
        Load("GreenHelmet");
        Load("BlueHelmet");
        Load("CyanHelmet");
        Load("YellowHelmet");
        Load("MagentaHelmet");
        loadProgress = 25;

        loadMessage = "Loading Play Field";
        Load("Base");
        loadProgress = 50;

        loadMessage = "Loading Hostile Units";
        Load("Blob");
        Load("Slug");
        loadProgress = 60;

        loadMessage = "Loading Music";
        Load("BGMTitle", "DST-4Tran");
        Load("BGMSandbox", "DST-AlphaTron");
        Load("BGMGameOver", "DST-3rdBallad");
        loadProgress = 70;

        loadMessage = "Loading SFX";
        Load("SFXHit", "Hit");
        Load("SFXAttack", "Explosion");
        Load("SFXDeath", "Death");
        Load("SFXTransform", "Transform");
        // SFXTransformBack reuses the "Transform" file under its own key, as SFXActivate reuses
        // "Bleep" from SFXFillTank.
        Load("SFXTransformBack", "Transform");        
        Load("SFXFillTank", "Bleep");
        Load("SFXActivate", "Bleep");
        loadProgress = 80;

        loadMessage = "Done";
        loadProgress = 100;
    }



    #region Helper methods

    private static void Load(string name)
    {
        // A key already present is skipped, so a second LoadAll keeps the first stored object,
        // even a null one.
        if (!resources.ContainsKey(name))
        {
            resources[name]= Resources.Load(name);
        }
    }

    private static void Load(string name, string filename)
    {
        if (!resources.ContainsKey(name))
        {
            resources[name] = Resources.Load(filename);
        }
    }

    /// <summary>
    /// Retrieve the resource with the specified name
    /// </summary>
    /// <typeparam name="T">Class of the object being retrieved</typeparam>
    /// <param name="name">Key under which the object was stored</param>
    /// <returns>Resource under that key, cast to the expected class</returns>
    public static T GetResource<T>(string name)
    {
        if (resources.ContainsKey(name)) {
            // A stored object of another type makes the cast throw InvalidCastException.
            return (T)resources[name];
        }
        else
        {
            // An unknown key throws instead of returning null, so a missing load shows up at the
            // call site.
            throw new UnityException(string.Format("Resource '{0}' requested but not loaded", name));
        }
    }
    public static float GetProgress()
    {
        return loadProgress;
    }

    public static string GetMessage()
    {
        return loadMessage;
    }
    #endregion
}
