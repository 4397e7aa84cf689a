/*
 * Holds global session state and drives the session flow. Initialize must run first: it binds the
 * caller, finds or creates a SessionStats, and listens for "SaveUpdated" so the cached Settings
 * are replaced. BeginSession hides the menu UI, then after delays of 4 and 6 loads the current
 * level and starts the fight music. EndSession switches to the "Dummy" scene and tears the session
 * down, and Restart runs EndSession and then BeginSession.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameMaster
{
    public static SessionStats sessionStats;

    public static PlayerStatsJB playerStats;

    public static bool ingame;

    public static Caller caller;

    public static Puppet allPlaysPuppet;

    private static GameState lastState;

    public static bool paused;

    private static Settings _settings;

    /// <summary>
    /// Loads Settings on first read, then returns the cached object until UpdateLinkToSaveObject
    /// replaces it.
    /// </summary>
    public static Settings settings
    {
        get
        {
            if (_settings == null)
            {
                _settings = SaveObject.Get<Settings>();
            }
            return _settings;
        }
    }

    public static ObscuredFloat multiplier;

    public static void Initialize()
    {
        caller = PuppetMaster.gameCaller;
        sessionStats = GameObject.FindObjectOfType<SessionStats>();
        if (sessionStats == null)
        {
            // If no SessionStats is in the scene, a new GameObject hosts one, so sessionStats is
            // not null after Initialize.
            sessionStats = new GameObject().AddComponent<SessionStats>();
        }
        Master.caller.Listen("SaveUpdated", UpdateLinkToSaveObject);
    }

    private static void UpdateLinkToSaveObject()
    {
        _settings = SaveObject.Get<Settings>();
    }

    public static void BeginSession()
    {
        UI.HideGroup("comicStrips", instant: false, pushHistory: false);
        UI.HideGroup("main", instant: false, pushHistory: false);
        UI.HideGroup("mainBG", instant: false, pushHistory: false);
        Resources.UnloadUnusedAssets();
        PuppetMaster.WaitToDo(delegate 
        {
            SceneManager.LoadScene(sessionStats.currentLevel);
        }, 4);
        PuppetMaster.WaitToDo(delegate
        {
            AudioController.PlayMusic("fight");
            AudioController.SetCategoryVolume("BGM", 1);
        }, 6);
    }

    public static bool canControl = true;

    private static void ResetStats()
    {
        playerStats.cashThisRun = 0;
    }

    public static void Pause()
    {
        // The paused check stops a second Pause from overwriting lastState with Paused, which
        // would leave Resume nothing real to restore.
        if (canControl && !paused)
        {
            Master.caller.Call("PauseGame");
            paused = true;
            lastState = PuppetMaster.gameState;
            PuppetMaster.gameState = GameState.Paused;
        }
    }

    public static void Resume()
    {
        if (PuppetMaster.gameState == GameState.Paused)
        {
            // paused clears only after a delay of 2, while gameState is restored at once.
            PuppetMaster.WaitToDo(delegate
            {
                paused = false;
            }, 2);
            Master.caller.Call("ResumeGame");
            PuppetMaster.gameState = lastState;
        }
    }

    public static void Restart()
    {
        EndSession();
        BeginSession();
    }

    public static void EndSession()
    {
        ingame = false;
        MissionMaster2.Call("runEndResetTrigger");
        SceneManager.LoadScene("Dummy");
        PuppetMaster.CycleGameplay();
        // allPlaysPuppet is dereferenced here, so it must be set before EndSession runs.
        allPlaysPuppet.CancelEverything();
        allPlaysPuppet = null;
        GameHelper.EndSession();
        FPI.inst.CustomLoginCallback = null;
    }

    public static Vector2 Rotate(this Vector2 vector, float angle)
    {
        // Rotates about the z axis by angle degrees, so (1,0) rotated by 90 gives about (0,1).
        Quaternion rotation = Quaternion.Euler(0, 0, angle);
        return rotation * (Vector3)vector;
    }
}
