/*
 * Drives the tutorial through a simulated host, using clicks on named objects, drags, swipes and
 * frame advances, then checks scene objects, PlayerPrefs and the game handler's fields. A shared
 * helper walks from the start menu to the joystick step so that two tests can branch from there,
 * and a third test declines the tutorial popup instead. Each test ends by asserting that GameScene
 * reported no errors.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>From the start, Tutorial -> Yes and every step up to the joystick's four drags.</summary>
    static Gamehandler ToTheJoystickStep()
    {
        Gamehandler game = GameScene.Start();
        Assert.True(Host.Click("Tutorial"));
        Assert.True(Host.Click("Yes"));
        // Accepting sets IS_TUTOR to 1, while finishing sets it to -1 and cancelling leaves it at
        // 0.
        Assert.Equal(1, PlayerPrefs.GetInt("IS_TUTOR"));
        Assert.True(Host.Click("Next"));
        Assert.True(Host.Click("Next"));
        Assert.True(GameScene.Shown("Tutorial_2_Pause"));

        // The pause button's click opens the pause screen through its own wiring, then the step goes on.
        Host.Frames(60);
        Assert.True(Host.Click("PauseBtn"));
        Assert.True(GameScene.Shown("GUIPause(Clone)"));
        Assert.Equal("OnMenuClick", GameScene.Get<UIButtonMessage>("PauseBtn").functionName);
        Host.Frames(60);
        Assert.True(Host.Click("PauseSettings"));
        Host.Frames(60);
        Assert.True(Host.Click("Sound"));
        // The Sound click in settings mutes sound and closes the pause screen, but the current
        // scene stays active.
        Assert.True(game.m_Settings.m_SoundMute);
        Assert.False(GameScene.Shown("GUIPause(Clone)"));
        Assert.True(game.m_CurrScene.activeSelf);

        Assert.True(Host.Click("Next"));
        Assert.False(GameScene.Shown("GUISettingsMain(Clone)"));
        Assert.True(GameScene.Shown("Tutorial_9_Press_Joy"));
        return game;
    }

    [Fact]
    public void TutorialRunsEveryStepToTheWinScreenAndMapOne()
    {
        Gamehandler game = ToTheJoystickStep();
        Host.Drag(100, 0);
        Host.Drag(-100, 0);
        Host.Drag(0, 100);
        // After three of the four directions the step is still shown, and only the fourth drag
        // lets Next advance.
        Assert.True(GameScene.Shown("Tutorial_9_Press_Joy"));
        Host.Drag(0, -100);
        Assert.True(Host.Click("Next"));
        Host.Swipe(0, 100);
        Host.Frames(80);
        Assert.True(GameScene.Shown("Tutorial_12_Tilt"));
        Assert.True(Host.Click("Next"));
        Assert.True(Host.Click("Next"));

        Assert.True(GameScene.Shown("GUIWin(Clone)"));
        Assert.Equal(-1, PlayerPrefs.GetInt("IS_TUTOR"));
        Assert.Equal("map_0#1000#0#1#1", PlayerPrefs.GetString("MAP_DATA_000"));
        // After 330 frames the win screen has handed over to the next map, so the scene index is
        // 1.
        Host.Frames(330);
        Assert.Equal(1, game.m_CurrSceneIndex);
        Assert.Equal("map_1(Clone)", game.m_CurrScene.name);
        Assert.False(GameScene.Shown("Tutorial_13_Done"));
        GameScene.NoErrors();
    }

    [Fact]
    public void AJoystickStepGoneBeforeItsLastDirectionTakesNoMoreDrags()
    {
        ToTheJoystickStep();
        // As a scene change takes it.
        Object.Destroy(GameObject.Find("Tutorial_9_Press_Joy"));
        // Unity defers Object.Destroy to the end of the frame, so one frame must pass before the
        // drags reach a scene without the step.
        Host.Frames(1);
        Host.Drag(100, 0);
        Host.Drag(-100, 0);
        Host.Drag(0, 100);
        Host.Drag(0, -100);
        Assert.False(GameScene.Shown("Tutorial_10_Joy_Done"));
        GameScene.NoErrors();
    }

    [Fact]
    public void CancelOnThePopupGoesToMapOneAndTheTutorialShowsItAgainLater()
    {
        Gamehandler game = GameScene.Start();
        Assert.True(Host.Click("Tutorial"));
        Assert.True(Host.Click("Cancel"));
        Assert.Equal("map_1(Clone)", game.m_CurrScene.name);
        Assert.False(GameScene.Shown("Popup"));
        // Cancel leaves IS_TUTOR at 0, so the tutorial is offered again later.
        Assert.Equal(0, PlayerPrefs.GetInt("IS_TUTOR"));

        // The game over on map 1, back to the main menu, and its Tutorial again.
        game.SendMessage("DeathMenu");
        Host.Frames(30);
        Assert.True(Host.Click("Menu"));
        Host.Frames(60);
        Assert.True(Host.Click("Tutorial"));
        // A Cancel button shows the popup has appeared again.
        Assert.True(GameScene.Shown("Cancel"));
        Assert.True(Host.Click("Yes"));
        Assert.True(GameScene.Shown("Tutorial_1_Text"));
        GameScene.NoErrors();
    }
}
