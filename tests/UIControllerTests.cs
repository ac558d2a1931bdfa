/*
 * Tests the UIController by clicking its buttons on scenes that Host builds over the engine
 * replacement in stubs, then checking panels, the active scene, PlayerPrefs and printed lines. The
 * constructor removes the PlayerPrefs file, empties the scene list, zeroes time scale and frame
 * rate, sends Console to a StringWriter and loads MainMenu. Ads, sounds, banners and opened
 * addresses show up only as printed lines, so tests count lines by prefix. The assembly attribute
 * runs tests one at a time, because the scene list, the PlayerPrefs file, Console output and
 * Chartboost's cached flag are all static and shared.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Clicks the controller's buttons on the scenes that the example's host builds, each test from no
/// PlayerPrefs and a fresh MainMenu.
/// </summary>
public class UIControllerTests
{
    /// <summary>
    /// Collects every line printed from the constructor on; OpenLevel clears it so later counts see
    /// only the click under test.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// The controller found after the first MainMenu load; after Home, or Next at the last level,
    /// it is gone from sceneObjects and a new one is built.
    /// </summary>
    readonly UIController ui;

    public UIControllerTests()
    {
        // With no file, GetString gives "" and GetInt 0, which UnknownModeOnlyClicks and the level
        // buttons rely on.
        PlayerPrefs.DeleteAll();
        // This also drops objects kept with DontDestroyOnLoad, so BuildScene makes a new
        // controller and audio player instead of reusing the previous test's.
        Object.sceneObjects.Clear();
        // Set to 0 so that MenuStarts can see the menu load set them to 1 and 60.
        Time.timeScale = 0;
        Application.targetFrameRate = 0;
        // Must come before Host.Start, so the menu's banner line is captured.
        Console.SetOut(output);
        Host.Start();
        ui = Object.FindObjectOfType<UIController>();
    }

    /// <summary>
    /// Prefix matching is unaffected by a trailing '\r' left from splitting "\r\n" on '\n'.
    /// </summary>
    int Count(string start) => output.ToString().Split('\n').Count(l => l.StartsWith(start));

    /// <summary>
    /// An empty kind matches every clone, in creation order: GameManager_Controller.Start makes the
    /// level before the enemy.
    /// </summary>
    string[] Clones(string kind) => Object.sceneObjects.Select(go => go.name).Where(n => n.StartsWith(kind) && n.EndsWith("(Clone)")).ToArray();

    string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Exactly one Chartboost ad, one ItemPickup sound, and no line from PlaySFX's unknown-name
    /// branch.
    /// </summary>
    void AssertAdAndClick()
    {
        Assert.Equal(1, Count("Ad: Chartboost"));
        Assert.Equal(1, Count("Sound: ItemPickup"));
        Assert.Equal(0, Count("No sound"));
    }

    /// <summary>
    /// The mode click and the level button together end in the GamePlay scene with that level and
    /// its enemy built.
    /// </summary>
    void OpenLevel(int lvlNumber)
    {
        ui.OnModeButtonsClick("ActionMode");
        ui.OnLvlSelectBtn(lvlNumber);
        output.GetStringBuilder().Clear();
    }

    [Fact]
    public void MenuStarts()
    {
        Assert.Equal(1, Count("Banner shown"));
        // The first menu load leaves an interstitial cached.
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
        Assert.Equal((1f, 60), (Time.timeScale, Application.targetFrameRate));
        // LoadSceneAsync removes every object whose root is not kept, so finding the same
        // controller and its mainMenu child here shows they survive, and BuildScene skips building
        // a second menu.
        SceneManager.LoadSceneAsync("MainMenu");
        Assert.Same(ui, Object.FindObjectOfType<UIController>());
        Assert.Contains(ui.mainMenu, Object.sceneObjects);
    }

    [Fact]
    public void PlayShowsModes()
    {
        ui.OnPlayBtn();
        AssertAdAndClick();
        Assert.True(ui.modePanel.activeSelf && !ui.mainMenu.activeSelf);
    }

    [Fact]
    public void OpenLinkOpensTheAddress()
    {
        ui.OnOpenLink("https://example.org");
        Assert.Equal(1, Count("Sound: ItemPickup"));
        Assert.Equal(1, Count("Opening https://example.org"));
    }

    [Fact]
    public void ExitQuits()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        ui.OnYesExit();
        Application.quitting -= onQuit;
        Assert.True(quit && Count("Sound: ItemPickup") == 1);
    }

    [Fact]
    public void ModeButtonsStoreTheModeOrGoBack()
    {
        ui.OnModeButtonsClick("FreeMode");
        Assert.Equal("FreeMode", PlayerPrefs.GetString("GameMode"));
        ui.modePanel.SetActive(true);
        ui.OnModeButtonsClick("ActionMode");
        Assert.Equal("ActionMode", PlayerPrefs.GetString("GameMode"));
        Assert.True(ui.charSelection.activeSelf && !ui.modePanel.activeSelf);
        ui.mainMenu.SetActive(false);
        ui.modePanel.SetActive(true);
        ui.OnModeButtonsClick("Back");
        Assert.Equal(1, Count("Ad: Chartboost"));
        Assert.True(ui.mainMenu.activeSelf && !ui.modePanel.activeSelf);
    }

    [Fact]
    public void UnknownModeOnlyClicks()
    {
        ui.OnModeButtonsClick("Other");
        Assert.Equal(1, Count("Sound: ItemPickup"));
        Assert.Equal("", PlayerPrefs.GetString("GameMode"));
        Assert.True(ui.mainMenu.activeSelf && !ui.charSelection.activeSelf);
    }

    [Fact]
    public void BackToModesShowsModes()
    {
        ui.charSelection.SetActive(true);
        ui.OnBackToModeBtn();
        Assert.Equal(1, Count("Sound: ItemPickup"));
        Assert.True(ui.modePanel.activeSelf && !ui.charSelection.activeSelf);
    }

    [Fact]
    public void CharSelectionNextOpensLevelsOrFreeGame()
    {
        ui.OnModeButtonsClick("ActionMode");
        ui.OnCharSelecNextBtn();
        Assert.True(ui.LvlSelection.activeSelf && !ui.charSelection.activeSelf);
        ui.OnModeButtonsClick("FreeMode");
        // Caches an interstitial so the next click has an ad to show, then clears output so only
        // that click is counted.
        Chartboost.cacheInterstitial(CBLocation.Default);
        output.GetStringBuilder().Clear();
        ui.OnCharSelecNextBtn();
        AssertAdAndClick();
        Assert.Equal(1, Count("Banner hidden"));
        Assert.Equal("GamePlay", Scene);
        Assert.True(ui.gamePlayControls.activeSelf && ui.gamePlayHud.activeSelf && !ui.charSelection.activeSelf);
    }

    [Fact]
    public void CharSelectionNextWithNoModeStays()
    {
        ui.charSelection.SetActive(true);
        ui.OnCharSelecNextBtn();
        Assert.True(ui.charSelection.activeSelf && !ui.LvlSelection.activeSelf);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void LevelButtonsOpenUpToTheStoredProgress()
    {
        ui.OnModeButtonsClick("ActionMode");
        ui.OnCharSelecNextBtn();
        // Progress 0 opens one button; "Player_Kai" at 2 under current name "Kai" opens three, so
        // progress n opens n + 1 buttons and leaves the rest locked.
        Assert.Equal(new[] { true, false }, ui.levelBtns.Take(2).Select(b => b.interactable));
        Assert.False(ui.lockImages[0].gameObject.activeSelf);
        PlayerPrefs.SetString("CurrentPlayerName", "Kai");
        PlayerPrefs.SetInt("Player_Kai", 2);
        ui.OnCharSelecNextBtn();
        Assert.Equal(new[] { true, true, true, false }, ui.levelBtns.Take(4).Select(b => b.interactable));
        Assert.True(ui.lockImages[3].gameObject.activeSelf);
    }

    [Fact]
    public void LevelSelectLoadsThatLevel()
    {
        ui.OnModeButtonsClick("ActionMode");
        ui.OnLvlSelectBtn(3);
        // The mode button and the level button each play ItemPickup.
        Assert.Equal(2, Count("Sound: ItemPickup"));
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevelNumber"));
        Assert.Equal("GamePlay", Scene);
        // CurrentLevelNumber 3 indexes levels[2] and enemies[2], whose placeholders are named
        // Level3 and Enemy3.
        Assert.Equal(new[] { "Level3(Clone)", "Enemy3(Clone)" }, Clones(""));
        Assert.True(ui.gamePlayControls.activeSelf && ui.gamePlayHud.activeSelf);
    }

    [Fact]
    public void BackFromLevelsShowsCharSelection()
    {
        ui.LvlSelection.SetActive(true);
        ui.OnBackFromCharacterSelect();
        AssertAdAndClick();
        Assert.True(ui.charSelection.activeSelf && !ui.LvlSelection.activeSelf);
    }

    [Fact]
    public void PauseStopsTime()
    {
        ui.OnPauseBtn();
        AssertAdAndClick();
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.pausePanel.activeSelf);
    }

    [Fact]
    public void ResumeRestartsTime()
    {
        ui.pausePanel.SetActive(true);
        Time.timeScale = 0;
        ui.OnResumeBtn();
        AssertAdAndClick();
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.pausePanel.activeSelf);
    }

    [Fact]
    public void AnAdChainShowsOneAdAtMost()
    {
        ui.OnPlayBtn();
        ui.OnModeButtonsClick("Back");
        // "Ad:" matches all three networks; showInterstitial clears the only cached ad, so the
        // second click finds none ready.
        Assert.Equal(1, Count("Ad:"));
        Assert.False(Chartboost.hasInterstitial(CBLocation.Default));
    }

    [Fact]
    public void HomeLoadsAFreshMenu()
    {
        OpenLevel(3);
        Time.timeScale = 0;
        ui.OnHomeBtn();
        AssertAdAndClick();
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain(ui.gameObject, Object.sceneObjects);
        Assert.Equal("MainMenu", Scene);
        Assert.True(Object.FindObjectOfType<UIController>().mainMenu.activeSelf);
    }

    [Fact]
    public void RestartReloadsTheStoredLevel()
    {
        OpenLevel(3);
        GameManager_Controller gM = Object.FindObjectOfType<GameManager_Controller>();
        Time.timeScale = 0;
        ui.OnRestartBtn();
        AssertAdAndClick();
        Assert.Equal(1, Time.timeScale);
        // Restart reloads GamePlay: the old manager and clones are not kept, and the new manager
        // rebuilds from stored level 3.
        Assert.NotSame(gM, Object.FindObjectOfType<GameManager_Controller>());
        Assert.Equal(new[] { "Level3(Clone)", "Enemy3(Clone)" }, Clones(""));
    }

    [Fact]
    public void NextOpensTheFollowingLevelOrANewFreeLevel()
    {
        OpenLevel(7);
        ui.OnNextBtn();
        AssertAdAndClick();
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentLevelNumber"));
        Assert.Equal(new[] { "Level8(Clone)", "Enemy8(Clone)" }, Clones(""));
        // In FreeMode Next stays in the scene: the player is reset to its start (0, 0, 0),
        // CreateNewLvl destroys Level8 and adds one random level, and a random enemy joins Enemy8,
        // giving one level and two enemies.
        PlayerPrefs.SetString("GameMode", "FreeMode");
        GameManager_Controller gM = Object.FindObjectOfType<GameManager_Controller>();
        gM.player.transform.position = new Vector3 { x = 5 };
        ui.wonPanel.SetActive(true);
        ui.OnNextBtn();
        Assert.Same(gM, Object.FindObjectOfType<GameManager_Controller>());
        Assert.Equal(new Vector3(), gM.player.transform.position);
        Assert.Same(gM.player.transform, Object.FindObjectOfType<CameraFollow>().target);
        Assert.Equal((1, 2), (Clones("Level").Length, Clones("Enemy").Length));
        Assert.True(ui.gamePlayControls.activeSelf && ui.gamePlayHud.activeSelf && !ui.wonPanel.activeSelf);
    }

    [Fact]
    public void NextAtTheLastLevelGoesHome()
    {
        // Level 8 is the last placeholder, so Next loads MainMenu instead of storing 9.
        OpenLevel(8);
        ui.OnNextBtn();
        Assert.DoesNotContain(ui.gameObject, Object.sceneObjects);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void CreateNewLvlLeavesOneLevel()
    {
        OpenLevel(2);
        // CreateNewLvl reads the stored number again: 5 selects levels[4], and the Level2 clone is
        // destroyed first.
        PlayerPrefs.SetInt("CurrentLevelNumber", 5);
        Object.FindObjectOfType<GameManager_Controller>().CreateNewLvl();
        Assert.Equal(new[] { "Level5(Clone)" }, Clones("Level"));
    }

    [Fact]
    public void UnknownSoundPlaysNothing()
    {
        // The instance set in the audio player's Awake has only ItemPickup, so this name falls
        // through to the log line.
        GlobalAudioPlayer.PlaySFX("Missing");
        Assert.Equal(0, Count("Sound:"));
        Assert.Equal(1, Count("No sound effect named Missing"));
    }
}
