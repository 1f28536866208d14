using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state (Gamehandler.This, the pursuers' registry, the fruit list, the
// stand-in's scene and PlayerPrefs), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host's own scene, on a fresh engine, fresh PlayerPrefs and the
/// game's statics as a new process has them.
/// </summary>
static class GameScene
{
    /// <summary>Empties the scene and PlayerPrefs; set prefs after this and before Boot.</summary>
    public static void Reset()
    {
        EngineLoop.Clear();
        EngineLoop.PrefsFile = null;
        EngineLoop.LogWriter = null;
        Random.InitState(1);
        MoveObj.MPause = false;
        MoveObj.invulnerability = false;
        MoveObj.exist_effect = false;
        MapHandler.m_MobActiveEff = EPerkType.none;
        FruitHelper.Reset();
        PauseMenuHandler.m_OnDestroy = null;
        Joystick.m_DoneJoy = Joystick.m_DoneAccel = Joystick.m_DoneSwipe = null;
        MainMenuHandler.m_OnAccelSwitch = MainMenuHandler.m_OnFlip = MainMenuHandler.m_OnAccsel = MainMenuHandler.m_OnDirection = null;
        typeof(CrossFadeHandler).GetField("m_Event", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        ((IDictionary)typeof(AIBase).GetField("m_Ghost", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    /// <summary>Builds the host's main scene and runs the given number of frames (one second: the main menu is up).</summary>
    public static Gamehandler Boot(int frames = 60)
    {
        Gamehandler game = Host.BuildScene();
        Host.Frames(frames);
        return game;
    }

    public static Gamehandler Start()
    {
        Reset();
        return Boot();
    }

    public static T Get<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, name + " is not shown");
        return go.GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static void NoErrors()
    {
        Assert.Empty(EngineLoop.Errors);
    }
}
