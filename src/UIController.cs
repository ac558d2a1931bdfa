/*
 * Drives the menu and in-game panel flow: main menu, then mode choice, then character selection,
 * then either level selection (ActionMode) or straight into the GamePlay scene (FreeMode), plus
 * pause, win and lose panels. Choices pass between handlers through PlayerPrefs keys "GameMode",
 * "CurrentLevelNumber", "CurrentPlayerName" and "Player_<name>". The object persists across scene
 * loads, so the coroutine that loads GamePlay can keep running and then show the HUD and hide the
 * menus. Most handlers first try one ad from a fallback chain inside try/catch, so ad errors are
 * only printed and the navigation after them still runs. Pause sets Time.timeScale to 0; resume,
 * home, restart and next set it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

public class UIController : MonoBehaviour
{
    public GameObject gameStartPopUp;
    [Header("Panel")]
    public GameObject mainMenu;
    public GameObject modePanel;
    public GameObject charSelection;
    public GameObject pausePanel;
    public GameObject wonPanel;
    public GameObject losePanel;
    public GameObject gamePlayControls;
    public GameObject gamePlayHud;
    [Header("Level Selection")]
    public GameObject LvlSelection;
    /// <summary>
    /// Parallel to levelBtns by level index; LevelSelectionDefault hides lock images from index 0
    /// up to the stored progress value.
    /// </summary>
    public Image[] lockImages;
    public Button[] levelBtns;
    void Awake()
    {
        // Without this, loading GamePlay would destroy the object and stop OpenGamePlay before it
        // could enable the HUD.
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // A banner failure is only printed, so the interstitial caching and time reset below still
        // run.
        try { Adds.instance.BannerTopCenter(); }
        catch (System.Exception e) { print(e); }
        // Caching now lets the later hasInterstitial checks find a ready ad.
        Chartboost.cacheInterstitial(CBLocation.Default);       
        // Clears any pause left at timeScale 0 by an earlier scene.
        Time.timeScale = 1;
	}

	// Update is called once per frame
	void Update ()
    {
        // Reapplied every frame, so the 60 fps target holds even if other code changes it.
        Application.targetFrameRate = 60;
	}

    public void OnPlayBtn()
    {
        try
        {
            // The first ready provider wins, so at most one ad is shown per press; this handler
            // tries the rewarded video first.
            if (UnityAdsHelper.IsReady("rewardedVideo"))
                UnityAdsHelper.ShowAd("rewardedVideo");
            else if (UnityAdsHelper.IsReady())
                UnityAdsHelper.ShowAd();
            else if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
            else if (AdmobScript.interstitial.IsLoaded())
                AdmobScript.instance.showInterstitial();

        }
        catch (System.Exception e)
        {
            print(e);
        }
        // The panel switch runs whether or not an ad was shown or threw.
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        modePanel.SetActive(true);
        mainMenu.SetActive(false);
    }
    
    public void OnOpenLink(string url)
    {
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        Application.OpenURL(url);
    }
    public void OnYesExit()
    {
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        Application.Quit();
    }

    public void OnModeButtonsClick(string btnName)
    {
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        // Names must match exactly; any other string only plays the sound. The stored GameMode is
        // read later by OnCharSelecNextBtn and OnNextBtn.
        switch (btnName)
        {
            case "ActionMode":
                PlayerPrefs.SetString("GameMode", "ActionMode");
                charSelection.SetActive(true);
                modePanel.SetActive(false);
                break;
            case "FreeMode":
                PlayerPrefs.SetString("GameMode", "FreeMode");
                charSelection.SetActive(true);
                modePanel.SetActive(false);
                break;
            case "Back":
                try
                {
                    // The Back path tries providers in a different order from OnPlayBtn.
                    if (AdmobScript.interstitial.IsLoaded())
                        AdmobScript.instance.showInterstitial();
                    else if (UnityAdsHelper.IsReady())
                        UnityAdsHelper.ShowAd();
                    else if (Chartboost.hasInterstitial(CBLocation.Default))
                        Chartboost.showInterstitial(CBLocation.Default);
                    else if (UnityAdsHelper.IsReady("rewardedVideo"))
                        UnityAdsHelper.ShowAd("rewardedVideo");                }
                catch (System.Exception e)
                {
                    print(e);
                }
                mainMenu.SetActive(true);
                modePanel.SetActive(false);
                break;
        }
    }

    public void OnBackToModeBtn()
    {
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        modePanel.SetActive(true);
        charSelection.SetActive(false);
    }

    public void OnCharSelecNextBtn()
    {
        try
        {
            if (AdmobScript.interstitial.IsLoaded())
                AdmobScript.instance.showInterstitial();
            else if (UnityAdsHelper.IsReady())
                UnityAdsHelper.ShowAd();
            else if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
            else if (UnityAdsHelper.IsReady("rewardedVideo"))
                UnityAdsHelper.ShowAd("rewardedVideo");
        }
        catch (System.Exception e)
        {
            print(e);
        }
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        // If GameMode holds neither value, only the ad attempt and the sound happen.
        if (PlayerPrefs.GetString("GameMode") == "ActionMode")
        {
            // Unlocks buttons before the panel becomes visible.
            LevelSelectionDefault();
            LvlSelection.SetActive(true);
            charSelection.SetActive(false);
        }
        else if (PlayerPrefs.GetString("GameMode") == "FreeMode")
        {
            // FreeMode skips level selection and loads the GamePlay scene directly.
            StartCoroutine(OpenGamePlay());
        }
    }

    void LevelSelectionDefault()
    {
        // Reads progress under "Player_" plus the current player name; a stored 2 unlocks indices
        // 0, 1 and 2. A missing key reads as 0, which still unlocks the first level. The loop
        // never locks anything again.
        for (int i = 0; i <= PlayerPrefs.GetInt("Player_" + PlayerPrefs.GetString("CurrentPlayerName")); i++)
        {
            lockImages[i].gameObject.SetActive(false);
            levelBtns[i].interactable = true;
        }
    }

    public void OnLvlSelectBtn(int lvlNumber)
    {
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        // OnNextBtn later reads this value to advance through the ActionMode levels.
        PlayerPrefs.SetInt("CurrentLevelNumber", lvlNumber);
        StartCoroutine(OpenGamePlay());
    }

    public void OnBackFromCharacterSelect()
    {
        try
        {
            if (AdmobScript.interstitial.IsLoaded())
                AdmobScript.instance.showInterstitial();
            else if (UnityAdsHelper.IsReady())
                UnityAdsHelper.ShowAd();
            else if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
            else if (UnityAdsHelper.IsReady("rewardedVideo"))
                UnityAdsHelper.ShowAd("rewardedVideo");            
        }
        catch (System.Exception e)
        {
            print(e);
        }
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        // Despite the name, this returns from level selection to character selection.
        charSelection.SetActive(true);
        LvlSelection.SetActive(false);
    }

    public void OnPauseBtn()
    {
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        // Freezes time-scaled gameplay before the pause panel shows; the ad attempt comes after.
        Time.timeScale = 0;
        pausePanel.SetActive(true);

        try
        {
            if (UnityAdsHelper.IsReady("rewardedVideo"))
                UnityAdsHelper.ShowAd("rewardedVideo");
            else if (UnityAdsHelper.IsReady())
                UnityAdsHelper.ShowAd();
            else if (AdmobScript.interstitial.IsLoaded())
                AdmobScript.instance.showInterstitial();
            else if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
        }
        catch (System.Exception e)
        {
            print(e);
        }
    }

    public void OnResumeBtn()
    {
        try
        {
            // Resume tries the providers in its own order, starting with the cached interstitial.
            if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
            else if (UnityAdsHelper.IsReady("rewardedVideo"))
                UnityAdsHelper.ShowAd("rewardedVideo");
            else if (UnityAdsHelper.IsReady())
                UnityAdsHelper.ShowAd();
            else if (AdmobScript.interstitial.IsLoaded())
                AdmobScript.instance.showInterstitial();
        }
        catch (System.Exception e)
        {
            print(e);
        }

        GlobalAudioPlayer.PlaySFX("ItemPickup");
        pausePanel.SetActive(false);
        // Time restarts only after the pause panel is hidden.
        Time.timeScale = 1;
    }

    public void OnHomeBtn()
    {
        try
        {
            if (AdmobScript.interstitial.IsLoaded())
                AdmobScript.instance.showInterstitial();
            else if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
            else if (UnityAdsHelper.IsReady())
                UnityAdsHelper.ShowAd();
            else if (UnityAdsHelper.IsReady("rewardedVideo"))
                UnityAdsHelper.ShowAd("rewardedVideo");
        }
        catch (System.Exception e)
        {
            print(e);
        }
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        // Home can be pressed while paused, so the time scale is restored before leaving.
        Time.timeScale = 1;
        // Because the object persists, it must be destroyed explicitly or it would carry into the
        // MainMenu scene.
        Destroy(gameObject);
        StartCoroutine(OpenMainMenu());
    }

    public void OnRestartBtn()
    {
        try
        {
            if (AdmobScript.interstitial.IsLoaded())
                AdmobScript.instance.showInterstitial();
            else if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
            else if (UnityAdsHelper.IsReady())
                UnityAdsHelper.ShowAd();
            else if (UnityAdsHelper.IsReady("rewardedVideo"))
                UnityAdsHelper.ShowAd("rewardedVideo");
        }
        catch (System.Exception e)
        {
            print(e);
        }
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        Time.timeScale = 1;
        // Reloads GamePlay with CurrentLevelNumber unchanged, so the same level replays.
        StartCoroutine(OpenGamePlay());
    }

    public void OnNextBtn()
    {
        try
        {
            if (AdmobScript.interstitial.IsLoaded())
                AdmobScript.instance.showInterstitial();
            else if (Chartboost.hasInterstitial(CBLocation.Default))
                Chartboost.showInterstitial(CBLocation.Default);
            else if (UnityAdsHelper.IsReady())
                UnityAdsHelper.ShowAd();
            else if (UnityAdsHelper.IsReady("rewardedVideo"))
                UnityAdsHelper.ShowAd("rewardedVideo");
        }
        catch (System.Exception e)
        {
            print(e);
        }
        GlobalAudioPlayer.PlaySFX("ItemPickup");
        Time.timeScale = 1;

        // FreeMode rebuilds the round inside the current scene without reloading: reset the
        // player, retarget the camera, build a level and spawn an enemy, then show the controls
        // and HUD.
        if (PlayerPrefs.GetString("GameMode") == "FreeMode")
        {
            GameManager_Controller gM = FindObjectOfType<GameManager_Controller>();
            gM.ResetPlayerPosition();
            FindObjectOfType<CameraFollow>().SetPlayerAsTarget();
            gM.CreateNewLvl();
            gM.CreateFreeModeEnemy();
            gamePlayControls.SetActive(true);
            gamePlayHud.SetActive(true);
            try { AdmobScript.HideBanner(); }
            catch (System.Exception e) { print(e); }
            DisableAllPanels();
        }
        else if (PlayerPrefs.GetString("GameMode") == "ActionMode")
        {
            // With stored level 5, the value becomes 6, a new level and enemy are created, and
            // GamePlay reloads. At 8 or above, the controller returns to the main menu instead.
            if (PlayerPrefs.GetInt("CurrentLevelNumber") < 8)
            {
                //load next lvl(8 lvls total) 
                PlayerPrefs.SetInt("CurrentLevelNumber", PlayerPrefs.GetInt("CurrentLevelNumber") + 1);
                FindObjectOfType<GameManager_Controller>().CreateNewLvl();
                FindObjectOfType<GameManager_Controller>().CreateActionModeEnemy();
                StartCoroutine(OpenGamePlay());
            }
            else
            {
                Destroy(gameObject);
                StartCoroutine(OpenMainMenu());
            }
        }
    }

    IEnumerator OpenGamePlay()
    {
        // Polls once per frame until loading finishes, because panels in the new scene are only
        // usable afterward.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("GamePlay");
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        // Enables the HUD only if GamePlay actually became the active scene.
        if (SceneManager.GetActiveScene().name == "GamePlay")
        {           
            gamePlayControls.SetActive(true);
            gamePlayHud.SetActive(true);
            try { AdmobScript.HideBanner(); }
            catch (System.Exception e) { print(e); }
            DisableAllPanels();
        }
    }

    IEnumerator OpenMainMenu()
    {
        // Only waits for the load to finish; no panels change afterward.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu");
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    void DisableAllPanels()
    {
        // Leaves mainMenu, modePanel and the gameplay controls and HUD as they are; only the
        // overlay and selection panels are hidden.
        wonPanel.SetActive(false);
        losePanel.SetActive(false);       
        pausePanel.SetActive(false);
        LvlSelection.SetActive(false);
        charSelection.SetActive(false);
    }

}
