using UnityEngine;
using Xunit;

/// <summary>The menus and screens, driven through the host's scene as a player would.</summary>
public class MenuTests
{
    /// <summary>Prefs of a game started before: this version, and map records by index ("" or none: no record).</summary>
    static void Saved(params string[] records)
    {
        GameScene.Reset();
        PlayerPrefs.SetInt("VERSION", 1);
        PlayerPrefs.SetInt("INITED", 1);
        for (int i = 0; i < records.Length; i++) PlayerPrefs.SetString("MAP_DATA_" + i.ToString("000"), records[i]);
    }

    /// <summary>The object at "Screen/child/path" under a shown screen.</summary>
    static GameObject At(string path)
    {
        string[] p = path.Split(new[] { '/' }, 2);
        return GameScene.Get<Transform>(p[0]).Find(p[1]).gameObject;
    }

    static string Texture(string path) { return At(path).GetComponent<UITexture>().TextureName; }

    static string Text(string path) { return At(path).GetComponent<UILabel>().text; }

    /// <summary>Boots with map 1 open and starts it from the level menu.</summary>
    static Gamehandler PlayMap1()
    {
        Saved("m#0#0#1#1", "m#0#0#1#1");
        Gamehandler game = GameScene.Boot();
        Host.Click("Play");
        Host.Click("Level1");
        Assert.True(Host.Click("1_MapInfo"));
        Host.Frames(60);
        return game;
    }

    [Fact]
    public void FirstStartOpensMapZeroOnlyAndShowsTheMainMenu()
    {
        GameScene.Start();
        Assert.Equal("map_0#0#0#1#1", PlayerPrefs.GetString("MAP_DATA_000"));
        Assert.Equal("map_1#0#0#0#0", PlayerPrefs.GetString("MAP_DATA_001"));
        Assert.Equal(1, PlayerPrefs.GetInt("VERSION"));
        Assert.Equal(1, PlayerPrefs.GetInt("INITED"));
        Assert.True(GameScene.Shown("GUIMainMenu(Clone)"));
        Assert.Equal("Play", GameScene.Get<UILabel>("Play").text);
        GameScene.NoErrors();
    }

    [Theory]
    [InlineData(0, "map_0#0#0#1#1")]
    [InlineData(1, "m#900#0#1#1")]
    public void OnlyAnOlderStoredVersionWipesTheSavedData(int version, string map0)
    {
        Saved("m#900#0#1#1");
        PlayerPrefs.SetInt("VERSION", version);
        GameScene.Boot();
        Assert.Equal(map0, PlayerPrefs.GetString("MAP_DATA_000"));
        Assert.Equal(1, PlayerPrefs.GetInt("VERSION"));
    }

    [Fact]
    public void MainMenuPausesRestoresShowsAndSavesTheControls()
    {
        Saved();
        PlayerPrefs.SetFloat("flip", 0.5f);
        PlayerPrefs.SetInt("use_gyro", 1);
        GameScene.Boot();
        Assert.True(Gamehandler.This.m_Settings.m_accel);
        Assert.True(MoveObj.MPause);
        Assert.Equal(0.5f, GameScene.Get<UISlider>("Flip").sliderValue);
        Assert.Equal("50", GameScene.Get<UILabel>("Flip").text);
        Assert.True(GameScene.Get<UICheckbox>("Gyro").isChecked);

        Host.Slide("Flip", 0.25f);
        Host.Slide("Dir", 0.25f);
        Host.Slide("Accel", 0.25f);
        Assert.Equal("25 25 5000", Text("GUIMainMenu(Clone)/Flip") + " " + Text("GUIMainMenu(Clone)/Dir") + " " + Text("GUIMainMenu(Clone)/Accel"));
        Host.Click("Gyro");
        Assert.False(Gamehandler.This.m_Settings.m_accel);

        Assert.True(Host.Click("Play"));
        Assert.False(GameScene.Shown("GUIMainMenu(Clone)"));
        Assert.True(GameScene.Shown("MapMenu(Clone)"));
        Assert.False(MoveObj.MPause);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("flip"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("dir"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("accel"));
        Assert.Equal(0, PlayerPrefs.GetInt("use_gyro"));
        GameScene.NoErrors();
    }

    [Fact]
    public void MainMenuTutorialStartsMapZeroWithItsPopup()
    {
        Gamehandler game = GameScene.Start();
        Assert.True(Host.Click("Tutorial"));
        Assert.False(GameScene.Shown("GUIMainMenu(Clone)"));
        Assert.Equal(0, game.m_CurrSceneIndex);
        Assert.Equal("map_0(Clone)", game.m_CurrScene.name);
        Assert.True(GameScene.Shown("Popup"));
        GameScene.NoErrors();
    }

    [Fact]
    public void SettingsOpenOverTheMenuMuteSetResetSaveAndClose()
    {
        Gamehandler game = GameScene.Start();
        Host.Click("Settings");
        Host.Frames(30);
        Assert.True(GameScene.Shown("GUISettingsMain(Clone)"));
        Assert.True(GameScene.Shown("GUIMainMenu(Clone)"));

        Host.Click("Music");
        Host.Click("Sound");
        Assert.True(game.m_AudioSrc.mute);
        Assert.True(game.m_AudioSrcFX.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("music_mute"));
        Assert.Equal(1, PlayerPrefs.GetInt("sound_mute"));
        Host.Slide("MusicVolume", 0.2f);
        Host.Slide("SoundVolume", 0.3f);
        Assert.Equal(0.2f, game.m_AudioSrc.volume);
        Assert.Equal(0.3f, game.m_AudioSrcFX.volume);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("music_volume"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("sound_volume"));

        Host.Click("Reset");
        Assert.Equal(0.5f, game.m_AudioSrc.volume);
        Assert.Equal(0.5f, game.m_AudioSrcFX.volume);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("music_volume"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("sound_volume"));

        game.PauseShow(false);
        Host.Click("Close");
        Assert.False(GameScene.Shown("GUISettingsMain(Clone)"));
        Assert.True(GameScene.Shown("PauseBtn"));
        GameScene.NoErrors();
    }

    [Fact]
    public void TheSavedSoundStateIsInForceFromTheStartAndShownInTheSettings()
    {
        Saved();
        PlayerPrefs.SetInt("music_mute", 1);
        PlayerPrefs.SetFloat("sound_volume", 0.3f);
        Gamehandler game = GameScene.Boot();
        Assert.True(game.m_AudioSrc.mute);
        Assert.False(game.m_AudioSrcFX.mute);
        Assert.Equal(0.3f, game.m_AudioSrcFX.volume);
        Host.Click("Settings");
        Host.Frames(30);
        Assert.False(GameScene.Get<UICheckbox>("Music").isChecked);
        Assert.True(GameScene.Get<UICheckbox>("Sound").isChecked);
        Assert.Equal(0.3f, GameScene.Get<UISlider>("SoundVolume").sliderValue);
        Assert.Equal(0.5f, GameScene.Get<UISlider>("MusicVolume").sliderValue);
    }

    [Fact]
    public void MapMenuPlaysMenuMusicOpensALevelAndGoesBack()
    {
        Gamehandler game = GameScene.Start();
        Host.Click("Play");
        Assert.Equal("menu", game.m_AudioSrc.clip.name);
        Assert.True(game.m_AudioSrc.isPlaying);
        Assert.Equal("Frame/map", GameScene.Get<UITexture>("Frame").TextureName);
        Assert.True(At("MapMenu(Clone)/Level2/Lock").activeSelf);
        Assert.False(GameScene.Shown("HardMode"));

        Assert.True(Host.Click("Level1"));
        Assert.True(GameScene.Shown("GUILevelMenu(Clone)"));
        Assert.False(At("MapMenu(Clone)/800/Back").activeSelf);
        Assert.True(Host.Click("Back"));
        Assert.False(GameScene.Shown("GUILevelMenu(Clone)"));
        Assert.True(At("MapMenu(Clone)/800/Back").activeSelf);

        Assert.True(Host.Click("Back"));
        Assert.True(GameScene.Shown("MapMenu(Clone)"));
        Host.Frames(30);
        Assert.False(GameScene.Shown("MapMenu(Clone)"));
        Assert.True(GameScene.Shown("GUIMainMenu(Clone)"));
        GameScene.NoErrors();
    }

    [Fact]
    public void MapMenuOpensGroupsAndTogglesHardModeOnceShown()
    {
        Saved();
        PlayerPrefs.SetInt("OPEN_LEVELS", 1);
        PlayerPrefs.SetInt("IS_HARD_MODE_SHOW", 1);
        PlayerPrefs.SetInt("HARD_MODE_ON", 1);
        GameScene.Boot();
        Host.Click("Play");
        Assert.False(At("MapMenu(Clone)/Level2/Lock").activeSelf);
        Assert.Equal("Maps/MapMenu/button_on", GameScene.Get<UITexture>("HardMode").TextureName);
        Host.Click("HardMode");
        Assert.Equal(0, PlayerPrefs.GetInt("HARD_MODE_ON"));
        Assert.Equal("Maps/MapMenu/button_of", GameScene.Get<UITexture>("HardMode").TextureName);
        Host.Click("HardMode");
        Assert.Equal(1, PlayerPrefs.GetInt("HARD_MODE_ON"));
        Assert.Equal("Maps/MapMenu/button_on", GameScene.Get<UITexture>("HardMode").TextureName);
        GameScene.NoErrors();
    }

    [Fact]
    public void LevelMenuShowsStarsAndLocksAndStartsAnOpenMap()
    {
        Saved("m#0#0#1#1", "m#900#0#1#1", "m#600#0#1#1", "m#300#0#1#1", "m#0#0#0#0");
        Gamehandler game = GameScene.Boot();
        Host.Click("Play");
        Host.Click("Level1");
        Assert.Equal("LevelsMenu/empty", Texture("0_MapInfo/star"));
        Assert.Equal("LevelsMenu/4", Texture("1_MapInfo/star"));
        Assert.Equal("LevelsMenu/3", Texture("2_MapInfo/star"));
        Assert.Equal("LevelsMenu/2", Texture("3_MapInfo/star"));
        Assert.Equal("LevelsMenu/lock", Texture("4_MapInfo/star"));
        Assert.False(Host.Click("4_MapInfo"));

        Assert.True(Host.Click("3_MapInfo"));
        Assert.Equal(3, game.m_CurrSceneIndex);
        Assert.Equal("SceneParent", game.m_CurrScene.transform.parent.name);
        Assert.Equal("level_1", game.m_AudioSrc.clip.name);
        Assert.False(GameScene.Shown("GUILevelMenu(Clone)"));
        Assert.False(GameScene.Shown("MapMenu(Clone)"));
        GameScene.NoErrors();
    }

    [Fact]
    public void LevelMenuInHardModeReadsTheHardScoreAndLock()
    {
        Saved("m#0#600#1#1", "m#900#0#1#0");
        PlayerPrefs.SetInt("HARD_MODE_ON", 1);
        GameScene.Boot();
        Host.Click("Play");
        Host.Click("Level1");
        Assert.Equal("LevelsMenu/3", Texture("0_MapInfo/star"));
        Assert.Equal("LevelsMenu/red_l", Texture("0_MapInfo/star/left"));
        Assert.Equal("LevelsMenu/red_c", Texture("0_MapInfo/star/centre"));
        Assert.Equal("LevelsMenu/red_r", Texture("0_MapInfo/star/right"));
        Assert.Equal("LevelsMenu/lock", Texture("1_MapInfo/star"));
        Assert.False(Host.Click("1_MapInfo"));
    }

    [Fact]
    public void WinScreenSavesOpensTheNextGroupAndMovesOnAfterFiveSeconds()
    {
        Gamehandler game = GameScene.Start();
        var log = new System.IO.StringWriter();
        EngineLoop.LogWriter = log;
        game.m_CurrSceneIndex = 8;
        game.SendMessage("MapDone", 666);
        Host.Frames(1);
        Assert.Equal("win", game.m_AudioSrc.clip.name);
        Assert.Equal("Frame/win", GameScene.Get<UITexture>("Frame").TextureName);
        Assert.Equal("LevelsMenu/3", Texture("GUIWin(Clone)/800/Star"));
        Assert.Equal("map_0#666#0#1#0", PlayerPrefs.GetString("MAP_DATA_008"));
        Assert.Equal("map_1#0#0#1#0", PlayerPrefs.GetString("MAP_DATA_009"));
        Assert.Equal(1, PlayerPrefs.GetInt("OPEN_LEVELS"));

        Host.Frames(170);
        // The shown star screen's tween ends in its star sound, once.
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("PlayFxEx-------------- Audio/star"));
        Assert.True(GameScene.Shown("Picture"));
        Host.Frames(15);
        Assert.False(GameScene.Shown("Picture"));
        Assert.True(GameScene.Shown("GUIWin(Clone)"));
        Host.Frames(120);
        Assert.False(GameScene.Shown("GUIWin(Clone)"));
        Assert.Equal(9, game.m_CurrSceneIndex);
        Assert.Equal("map_1(Clone)", game.m_CurrScene.name);
        Assert.Equal("level_2", game.m_AudioSrc.clip.name);
        GameScene.NoErrors();
    }

    [Fact]
    public void WinKeepsTheHigherScoreOfTheCurrentModeAndOpensTheNextMapInIt()
    {
        Gamehandler game = GameScene.Start();
        game.m_CurrSceneIndex = 3;
        PlayerPrefs.SetString("MAP_DATA_003", "map_1#900#0#1#1");
        game.SendMessage("MapDone", 333);
        Assert.Equal("map_1#900#0#1#1", PlayerPrefs.GetString("MAP_DATA_003"));
        Assert.Equal("map_0#0#0#1#0", PlayerPrefs.GetString("MAP_DATA_004"));
        PlayerPrefs.SetInt("HARD_MODE_ON", 1);
        game.SendMessage("MapDone", 333);
        Assert.Equal("map_1#900#333#1#1", PlayerPrefs.GetString("MAP_DATA_003"));
        Assert.Equal("map_0#0#0#1#1", PlayerPrefs.GetString("MAP_DATA_004"));
        Assert.Equal("map_0#0#0#1#1", game.GetMapProgress("4"));
        GameScene.NoErrors();
    }

    [Fact]
    public void WinClicksSkipAheadAndTheLastMapShowsHardModeOnTheMapMenu()
    {
        Gamehandler game = GameScene.Start();
        game.m_CurrSceneIndex = 17;
        PlayerPrefs.SetInt("HARD_MODE_ON", 1);
        game.SendMessage("MapDone", 1000);
        Host.Frames(1);
        Assert.Equal("WinMenu/red_l", Texture("GUIWin(Clone)/800/Star/left"));
        Assert.Equal("LevelsMenu/4", Texture("GUIWin(Clone)/800/Star"));
        Assert.True(Host.Click("Next"));
        Assert.False(GameScene.Shown("Picture"));
        Assert.True(Host.Click("Next"));
        Assert.False(GameScene.Shown("GUIWin(Clone)"));
        Assert.Equal(0, game.m_CurrSceneIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("IS_HARD_MODE_SHOW"));
        Assert.True(GameScene.Shown("HardMode"));
        // There is no record after the last map to open: SaveProgress says so.
        Assert.Equal(new[] { "Error init" }, EngineLoop.Errors);
    }

    [Fact]
    public void DeathMenuShowsItsFrameAndSoundOpensSettingsOverItAndGoesToTheMapMenu()
    {
        Gamehandler game = PlayMap1();
        game.SendMessage("DeathMenu");
        Host.Frames(10);
        Assert.Equal("Frame/death", GameScene.Get<UITexture>("Frame").TextureName);
        Assert.False(game.m_AudioSrc.isPlaying);
        Assert.Equal("death", game.m_AudioSrcFX.clip.name);
        Assert.True(game.m_AudioSrcFX.isPlaying);

        Assert.True(Host.Click("Settings"));
        Host.Frames(30);
        Assert.True(GameScene.Shown("GUISettingsMain(Clone)"));
        Host.Click("Close");
        Assert.True(GameScene.Shown("DeathMenu(Clone)"));
        Assert.True(Host.Click("Map"));
        Assert.False(GameScene.Shown("DeathMenu(Clone)"));
        Assert.True(GameScene.Shown("MapMenu(Clone)"));
        Assert.True(game.m_CurrScene == null);
        GameScene.NoErrors();
    }

    [Fact]
    public void DeathMenuReplaysTheMapOrLeavesItForTheMainMenu()
    {
        Gamehandler game = PlayMap1();
        GameObject map = game.m_CurrScene;
        game.SendMessage("DeathMenu");
        Host.Frames(1);
        Assert.True(Host.Click("Replay"));
        Assert.False(GameScene.Shown("DeathMenu(Clone)"));
        Assert.True(map == null);
        Assert.Equal("map_1(Clone)", game.m_CurrScene.name);

        game.SendMessage("DeathMenu");
        Host.Frames(1);
        Assert.True(Host.Click("Menu"));
        Host.Frames(30);
        Assert.False(GameScene.Shown("DeathMenu(Clone)"));
        Assert.True(GameScene.Shown("GUIMainMenu(Clone)"));
        Assert.True(game.m_CurrScene == null);
        GameScene.NoErrors();
    }

    [Fact]
    public void PauseHidesTheMapAndPausesEffectsUntilResumed()
    {
        Gamehandler game = PlayMap1();
        GameObject map = game.m_CurrScene;
        game.PlayFx("Audio/death");
        Assert.True(Host.Click("PauseBtn"));
        Assert.True(GameScene.Shown("GUIPause(Clone)"));
        Assert.False(map.activeSelf);
        Assert.False(game.m_AudioSrcFX.isPlaying);
        Assert.True(Host.Click("Resume"));
        Assert.False(GameScene.Shown("GUIPause(Clone)"));
        Assert.True(map.activeSelf);
        Assert.True(game.m_AudioSrcFX.isPlaying);
        GameScene.NoErrors();
    }

    [Fact]
    public void GalleryPagesWrapAndExitToTheMainMenu()
    {
        GameScene.Start();
        Host.Click("Gallery");
        Assert.False(GameScene.Shown("GUIMainMenu(Clone)"));
        Host.Frames(60);
        Assert.Equal("gallery/0", Texture("GUIGallery(Clone)/800/Picture"));
        Assert.Equal("Cherry", Text("GUIGallery(Clone)/800/Caption"));
        Assert.Equal(1001, At("GUIGallery(Clone)/800/Panel/Text").GetComponent<UILabel>().LocaleID);
        Host.Click("Next");
        Assert.Equal("gallery/1", Texture("GUIGallery(Clone)/800/Picture"));
        Assert.Equal("Strawberry", Text("GUIGallery(Clone)/800/Caption"));
        Assert.Equal("A red berry with seeds on the outside.", Text("GUIGallery(Clone)/800/Panel/Text"));
        Host.Click("Previous");
        Host.Click("Previous");
        Assert.Equal("gallery/20", Texture("GUIGallery(Clone)/800/Picture"));
        Assert.Equal("Watermelon", Text("GUIGallery(Clone)/800/Caption"));
        Assert.Equal("The biggest fruit of all. Green outside, red inside.", Text("GUIGallery(Clone)/800/Panel/Text"));
        Host.Click("Next");
        Assert.Equal("gallery/0", Texture("GUIGallery(Clone)/800/Picture"));

        Host.Click("Exit");
        Host.Frames(30);
        Assert.False(GameScene.Shown("GUIGallery(Clone)"));
        Assert.True(GameScene.Shown("GUIMainMenu(Clone)"));
        GameScene.NoErrors();
    }

    [Fact]
    public void TiltingTurnsTheOpenScreenAndRedrawsIt()
    {
        GameScene.Start();
        Host.Click("Play");
        // Opened since the menu was drawn: the redraw after turning shows it.
        PlayerPrefs.SetInt("OPEN_LEVELS", 1);
        Host.Tilt(0.9f, 0);
        Host.Frames(15);
        Transform menu = GameScene.Get<Transform>("MapMenu(Clone)");
        Assert.Equal(180f, menu.localRotation.eulerAngles.z);
        Assert.False(At("MapMenu(Clone)/Level2/Lock").activeSelf);
        Host.Tilt(-0.9f, 0);
        Host.Frames(15);
        Assert.Equal(0f, menu.localRotation.eulerAngles.z);
        // Held upright, the screen turns a quarter and shows its narrow layout.
        Host.Tilt(0, 0.9f);
        Host.Frames(15);
        Assert.Equal(270f, menu.localRotation.eulerAngles.z);
        Assert.True(menu.Find("480").gameObject.activeSelf);
        Assert.False(menu.Find("800").gameObject.activeSelf);
        GameScene.NoErrors();
    }

    [Fact]
    public void AScreenOpenedWhileTurnedOpensTurned()
    {
        GameScene.Start();
        Host.Click("Play");
        Host.Tilt(0.9f, 0);
        Host.Frames(15);
        Host.Click("Back");
        Host.Frames(30);
        Assert.Equal(180f, GameScene.Get<Transform>("GUIMainMenu(Clone)").localRotation.eulerAngles.z);
        Assert.Equal(180f, GameScene.Get<Transform>("PauseBtn").localRotation.eulerAngles.z);
    }
}
