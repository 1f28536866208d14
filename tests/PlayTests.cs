using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The play from the start, on the host's scene and the project's maps: a map played to the win
/// by drags, the pursuers, lives lost to the death menu, and hard mode.
/// </summary>
public class PlayTests
{
    static MapHandler Map { get { return Gamehandler.This.m_CurrScene.GetComponent<MapHandler>(); } }

    static string Cell(MoveObj mover) { return mover.m_CurrCeil.ToString(); }

    static MoveObj Pursuer(EAIType type) { return Map.Mobs().FirstOrDefault(m => ((AIBase)m).AItype == type); }

    static UIAtlas Atlas(string name) { return ((GameObject)Resources.Load(name)).GetComponent<UIAtlas>(); }

    static IEnumerable<Transform> Bursts() { return Map.GetComponentsInChildren<PushedHandler>().Select(p => p.transform); }

    /// <summary>Boots the host's scene and starts the map of that index as a level item does.</summary>
    static Gamehandler Play(string index, bool hard = false)
    {
        Gamehandler game = GameScene.Start();
        PlayerPrefs.SetInt("HARD_MODE_ON", hard ? 1 : 0);
        game.SendMessage("NewGame", index);
        Host.Frames(1);
        return game;
    }

    /// <summary>Runs frames until the player stands still (at a wall).</summary>
    static void Still()
    {
        Vector3 last;
        int frames = 0;
        do
        {
            last = Map.m_Pacman.transform.localPosition;
            Host.Frames(1);
        } while (Map.m_Pacman.transform.localPosition != last && ++frames < 3000);
    }

    static void Steer(float dx, float dy)
    {
        Host.Drag(dx, dy);
        Still();
    }

    /// <summary>map_1 from its start: every corridor once, by drags, to the last fruit.</summary>
    static void EatAllOfMap1()
    {
        Still();
        Steer(0, -60);
        Steer(60, 0);
        Steer(0, 60);
        Host.Drag(-60, 0);
        Steer(0, -60);
        Steer(-60, 0);
        Steer(60, 0);
    }

    /// <summary>Runs frames until a pursuer catches the player (at most a minute).</summary>
    static void UntilCaught()
    {
        for (int i = 0; i < 3600 && !GameScene.Shown("GUIHealth(Clone)"); i++) Host.Frames(1);
        Assert.True(GameScene.Shown("GUIHealth(Clone)"), "no pursuer caught the player");
    }

    [Fact]
    public void DragsTurnThePlayerWhereTheSideOpensAndEatEveryFruitToTheWinAt1000()
    {
        Gamehandler game = Play("1");
        Assert.Equal("level_1", game.m_AudioSrc.clip.name);
        Assert.True(game.m_AudioSrc.isPlaying);
        Map.SendMessage("ClearMobs");
        Assert.Equal("{ 29 , 25 }", Cell(Map.m_Pacman));

        // Going left from the start, the fruit at (26, 25) is eaten: a burst there and the crack.
        Host.Frames(34);
        Assert.Equal(43, Map.m_Fruits.Count);
        Assert.Equal(new Vector3(520, 500, 2), Bursts().Single().localPosition);
        Assert.Equal("crack", game.m_AudioSrcFX.clip.name);
        Assert.True(game.m_AudioSrcFX.isPlaying);

        // Down is shut until the corner: the drag turns the player there, then it stops at the wall.
        Host.Drag(0, -60);
        Still();
        Assert.Equal("{ 14 , 9 }", Cell(Map.m_Pacman));
        Assert.DoesNotContain(Bursts(), b => b.localPosition.x == 520);

        Steer(60, 0);
        Steer(0, 60);
        Host.Drag(-60, 0);
        // Down from (29, 25) the door of the pursuers' pen refuses the player at (29, 17).
        Steer(0, -60);
        Assert.Equal("{ 29 , 17 }", Cell(Map.m_Pacman));
        Steer(-60, 0);
        Assert.False(GameScene.Shown("GUIWin(Clone)"));
        Steer(60, 0);

        Assert.Empty(Map.m_Fruits);
        Assert.True(GameScene.Shown("GUIWin(Clone)"));
        Assert.StartsWith("map_1#1000#0#", PlayerPrefs.GetString("MAP_DATA_001"));
        GameScene.NoErrors();
    }

    [Fact]
    public void ASwipeSteersToo()
    {
        Gamehandler game = Play("1");
        Map.SendMessage("ClearMobs");
        Still();
        game.m_Settings.m_swipe = true;
        Host.Swipe(0, -60);
        Still();
        Assert.Equal("{ 14 , 9 }", Cell(Map.m_Pacman));
        GameScene.NoErrors();
    }

    [Fact]
    public void TheMainMenusGyroSwitchLetsOnlyTheTiltSteerUntilThePauseSettingsSwitchItOff()
    {
        GameScene.Start();
        Host.Click("Gyro");
        Host.Click("Tutorial");
        Host.Frames(30);
        Host.Click("Cancel");
        Host.Frames(30);
        Map.SendMessage("ClearMobs");
        Still();
        Assert.Equal("{ 14 , 25 }", Cell(Map.m_Pacman));
        Host.Drag(0, -60);
        Still();
        Assert.Equal("{ 14 , 25 }", Cell(Map.m_Pacman));
        Host.Tilt(0.3f, 0);
        Still();
        Assert.Equal("{ 44 , 25 }", Cell(Map.m_Pacman));

        Host.Click("PauseBtn");
        Host.Click("PauseSettings");
        Host.Frames(60);
        Assert.True(GameScene.Get<UICheckbox>("SettingsGyro").isChecked);
        Host.Click("SettingsGyro");
        Host.Click("Close");
        Host.Click("Resume");
        Assert.Equal(0, PlayerPrefs.GetInt("use_gyro"));
        Host.Drag(0, -60);
        Still();
        Assert.Equal("{ 44 , 9 }", Cell(Map.m_Pacman));
        GameScene.NoErrors();
    }

    [Fact]
    public void PursuersComeAfterTheirDelaysAtTheirPointsWithTheGroupAtlasAndMove()
    {
        Gamehandler game = Play("9");
        Assert.Equal("level_2", game.m_AudioSrc.clip.name);
        Host.Frames(170);
        Assert.Empty(Map.Mobs());
        Host.Frames(12);
        MoveObj linki = Pursuer(EAIType.Blinki);
        Assert.Equal("{ 29 , 12 }", Cell(linki));
        Assert.Same(Atlas("Atlas/linky_1"), linki.GetComponent<UISprite>().atlas);
        Assert.Single(Map.Mobs());

        // Out of the pen through its door, and on along the corridors.
        Host.Frames(120);
        Assert.Equal(17, linki.m_CurrCeil.Y);
        Host.Frames(120);
        Assert.NotEqual(29, linki.m_CurrCeil.X);

        game.SpawnMobs();
        Assert.Equal(4, Map.Mobs().Count());
        Assert.Same(Atlas("Atlas/minky_1"), Pursuer(EAIType.Minki).GetComponent<UISprite>().atlas);
        Host.Frames(1);
        Assert.Equal("{ 29 , 15 }", Cell(Pursuer(EAIType.Minki)));

        Map.SendMessage("ClearMobs");
        Host.Frames(1);
        Assert.Empty(Map.GetComponentsInChildren<AIBase>());
        Host.Frames(900);
        Assert.Empty(Map.Mobs());
        GameScene.NoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EachCatchBreaksAHeartAndSendsTheMoversBackAndTheLastOpensTheDeathMenu(bool hard)
    {
        Gamehandler game = Play("1", hard);
        int start = hard ? 2 : 3;
        Assert.Equal(start, Map.m_Lives);
        game.SpawnMobs();
        for (int lives = start - 1; lives >= 0; lives--)
        {
            UntilCaught();
            Assert.Equal(lives, Map.m_Lives);
            Assert.False(GameScene.Shown("PauseBtn"));
            Assert.Equal("{ 29 , 25 }", Cell(Map.m_Pacman));
            Assert.Equal("{ 29 , 12 }", Cell(Pursuer(EAIType.Blinki)));
            Assert.Equal("{ 29 , 15 }", Cell(Pursuer(EAIType.Minki)));
            Host.Frames(1);
            Assert.Equal(0.5f / 3, game.m_AudioSrc.volume, 3);
            Host.Frames(65);
            Assert.Equal("heartbreaking", game.m_AudioSrcFX.clip.name);
            // In both layouts the hearts lost before are broken, and this loss has broken the next one.
            Transform hearts = GameObject.Find("GUIHealth(Clone)").transform;
            Assert.Equal(!hard, hearts.Find("800/Hearth3").gameObject.activeSelf);
            string[] names = { "800/Heart1", "800/Hearth2", "800/Hearth3", "480/Heart1", "480/Hearth2" };
            for (int i = 0; i < names.Length; i++)
                if (i % 3 < start)
                    Assert.Equal(i % 3 < start - lives ? "Hearth/1" : "Hearth/0", hearts.Find(names[i]).GetComponent<UITexture>().TextureName);
            Assert.True(MoveObj.MPause);
            Host.Frames(60);
            Assert.False(GameScene.Shown("GUIHealth(Clone)"));
            Assert.False(MoveObj.MPause);
            Assert.Equal(0.5f, game.m_AudioSrc.volume);
        }
        Assert.True(GameScene.Shown("DeathMenu(Clone)"));
        GameScene.NoErrors();
    }

    [Fact]
    public void AfterALossThePlayerCannotBeCaughtForThreeSeconds()
    {
        Play("1");
        Gamehandler.This.SpawnMobs();
        UntilCaught();
        Host.Frames(125);
        Assert.True(GameScene.Shown("PauseBtn"));

        // A pursuer on the player's cell: no loss while the effect runs, a loss once it is over.
        MoveObj blinki = Pursuer(EAIType.Blinki);
        for (int i = 0; i < 170; i++)
        {
            blinki.transform.localPosition = Map.m_Pacman.transform.localPosition;
            blinki.m_CurrCeil = Map.m_Pacman.m_CurrCeil;
            Host.Frames(1);
        }
        Assert.False(GameScene.Shown("GUIHealth(Clone)"));
        Assert.Equal(2, Map.m_Lives);
        Host.Frames(20);
        blinki.transform.localPosition = Map.m_Pacman.transform.localPosition;
        blinki.m_CurrCeil = Map.m_Pacman.m_CurrCeil;
        Host.Frames(1);
        Assert.True(GameScene.Shown("GUIHealth(Clone)"));
        Assert.Equal(1, Map.m_Lives);
        GameScene.NoErrors();
    }

    static float Moved(MoveObj mover, int frames)
    {
        Vector3 from = mover.transform.localPosition;
        Host.Frames(frames);
        return (mover.transform.localPosition - from).magnitude;
    }

    static Phase PhaseOf(MoveObj mover)
    {
        return (Phase)typeof(AIBase).GetField("m_CurrPhase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mover);
    }

    [Fact]
    public void HardModeRunsThePursuersFasterOnTheHardTableAndWinsWithRedStars()
    {
        Play("1", hard: true);
        Gamehandler.This.SpawnMobs();
        Host.Frames(1);
        MoveObj linki = Pursuer(EAIType.Blinki);
        // HardSpeed 90 (a little more on map 1): 18 units in 12 frames, where normal mode makes 11.
        Assert.InRange(Moved(linki, 12), 17f, 19f);
        // The hard table's First phase lasts 4 s (the normal one 7 s).
        Host.Frames(220);
        Assert.Equal(Phase.First, PhaseOf(linki));
        Host.Frames(12);
        Assert.Equal(Phase.Scatter, PhaseOf(linki));

        Map.SendMessage("ClearMobs");
        EatAllOfMap1();
        Assert.True(GameScene.Shown("GUIWin(Clone)"));
        Assert.Contains(GameObject.Find("GUIWin(Clone)").GetComponentsInChildren<UITexture>(), t => t.TextureName == "WinMenu/red_l");
        Assert.StartsWith("map_1#0#1000#", PlayerPrefs.GetString("MAP_DATA_001"));
        GameScene.NoErrors();
    }
}
