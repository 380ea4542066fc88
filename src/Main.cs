/*
 * Sets up the main menu. Start initialises ads, Facebook and the Soomla store with LinedAssets,
 * makes sure the shared top bar and sunburst exist, and starts CheckTopBar. The other methods load
 * the next scene, show the OpenKit screens after login, or quit on Escape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OpenKit;

public class Main : MonoBehaviour
{
    public GameObject topBarPrefab;
    public GameObject sunburstPrefab;

    private void FacebookInitComplete()
    {

    }

    void FBInitCallback()
    {
    }
    
    void OnEnable()
    {
    }

    /// <summary>
    /// The first loop waits until Manager data exists. The second hides the top bar each frame
    /// until a character is chosen, then shows it once, refreshes the player image and ends.
    /// </summary>
    IEnumerator CheckTopBar()
    {
        Manager manager = Singleton<Manager>.Instance;

        while (manager.data == null)
            yield return new WaitForEndOfFrame();

        while (true)
        {
            if (manager.data != null && manager.data.character != null)
            {
                TopBarController.sharedTopBar.Show(null);
                TopBarController.sharedTopBar.GetComponentInChildren<PlayerImageController>().RefreshPlayerImage();
                break;
            }
            else
            {
                TopBarController.sharedTopBar.Hide();
                yield return new WaitForEndOfFrame();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZVideoAd.fetch("default");

        FB.Init(FBInitCallback);

        Soomla.StoreController.Initialize(new Soomla.Lined.LinedAssets());

        if (TopBarController.sharedTopBar == null)
        {
            // Activates the top bar object only when no shared top bar is set yet.
            topBarPrefab.SetActive(true);                      
        }

        if (SunburstController.sharedSunburst == null)
        {
            // The sunburst is created only once, and its controller is kept in the static
            // sharedSunburst field.
            GameObject obj = Instantiate(sunburstPrefab) as GameObject;
            SunburstController.sharedSunburst = obj.GetComponent<SunburstController>();
        }

        SunburstController.sharedSunburst.StartIfNessecary();

        StartCoroutine(CheckTopBar());

        Singleton<Manager>.Instance.PostDefaultEvent("Stopped Playing or went to Main Menu");

        AdjustSettings();
    }
	
	void Play()
    {
        // A player without a character is sent to character selection first.
        if (Singleton<Manager>.Instance.data.character == null)
        {
            Application.LoadLevel("CharacterSelector");
        }
        else
        {
            Application.LoadLevel("LevelSelector");
        }
    }

    void ShowLeaderboard()
    {
        // The leaderboards open in the callback, after any needed login.
        Singleton<Manager>.Instance.LoginIfNeeded(delegate
            {
                OKManager.ShowLeaderboards();
            });
    }

    void ShowAchievements()
    {
        Singleton<Manager>.Instance.LoginIfNeeded(delegate
            {
                OKManager.ShowAchievements();
            });
    }

    void Update()
    {
        // Escape also covers the Android back button in Unity.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }

    private void AdjustSettings()
    {
    }
}
