/*
 * Drives the main menu scene by switching the main menu, about, settings, level selection, plane
 * selection and store panels with SetActive. The flags inLevelSelection, inPlaneSelection and
 * loadStore record which screen is open, so the back key can step up one screen. Progress lives in
 * PlayerPrefs: unlockLevel sets how many level buttons are interactable, Selected_level and
 * Selected_plane carry the choice into the next scene, and unlockedPlane_N hides lock overlays.
 * Coins and purchases go through MyStoreHandler, sound through SoundManager_Script, and ads
 * through ConsoliAds and its utility wrapper.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menus_Script_Handler : MonoBehaviour {
	/// <summary>
	/// Static handle to the current instance, set in Awake; each new instance that wakes replaces
	/// it.
	/// </summary>
	public static Menus_Script_Handler msh;

	#region Main_Menu_Screen_Stuff

	[Header("######### Main Menu Screen Stuff #########")]

	public GameObject PlayButton;

	public GameObject inAppSheet;

	public GameObject loadingScreenObject;

	public GameObject main_menu_screen;

	public GameObject removeAds;

	public GameObject unlockAllButton;

	public GameObject rewardedAdsButton;

	public Text totalCoinsEarned_text;

	#endregion


	#region About_us_Screen_Stuff

	[Header("######### About Us Screen Stuff #########")]

	public GameObject aboutUs_Dialoug;

	public GameObject aboutUsButton;

	public string aboutUs_text;

	public Text aboutUs_Text_UI;

	public GameObject[] aboutUsDialoug_InteractiveButtons;

	#endregion

	#region Settings_Screen_Stuff
	
	[Header("######### Settings Screen Stuff #########")]

	public GameObject settings_Dialoug;

	public GameObject lowCheck;

	public GameObject mediumCheck;

	public GameObject highCheck;

	public string fb_Link;

	public string youTube_Link;

	public string gPlus_Link;

	public string twitterLink;

	#endregion
	#region Level_Selection_Screen_Stuff

	[Header("######### Level Selection Screen Stuff #########")]
	public GameObject level_selection;

	public GameObject[] level;

	/// <summary>
	/// Copy of unlockLevel as last read by levelCheck, not the saved value itself.
	/// </summary>
	public int playerPrefUnlockValue;

	public Text planeSelection_Coins;

	#endregion

	#region Plane_Selection_Screen_Stuff

	[Header("######### Plane Selection Screen Stuff #########")]

	public GameObject planeSelection;
	
	public GameObject unlockPlaneButton;

	public Text planeLockedToBeUnlocked;

	/// <summary>
	/// Read with inLevelSelection by backButton and Update; while a selection screen is open, the
	/// two hold opposite values.
	/// </summary>
	public bool inPlaneSelection;

	public GameObject[] allPlanes;

	public GameObject[] planeLocked;
	#endregion



	#region Variables

	[Header("######### Other Important Variables Stuff #########")]

	public bool inLevelSelection;

	public PELDERIXInAppPurchases pelderixInApp;

	public Slider volumeSilder_ref;

	public Slider musicSilder_ref;

	public bool showSocialMediaButtons;

	public bool inMyStoreRewardedAds;

	/// <summary>
	/// When true, yesPlaneConfirmation opens the store instead of starting the level. backButton
	/// clears it and returns to the main menu when neither selection screen is open.
	/// </summary>
	public bool loadStore;

	public GameObject notEnoughCoins;

	public GameObject store;

	public GameObject startPlaying_Level;

	public GameObject consoliPrefab;
	#endregion

	[Header("######### CLEAR ALL DATA (EDITOR ONLY) #########")]

	public bool clearData;



	void Awake()
	{
		// The ads prefab is activated first, ahead of the OnEnable subscription and the ad calls
		// made in Start.
		consoliPrefab.SetActive(true);

		msh = this;

		// timeScale persists across scene loads, so it is reset to normal speed here.
		Time.timeScale = 1;

		if(showSocialMediaButtons)
			for (int i = 0; i < aboutUsDialoug_InteractiveButtons.Length; i++)
			{
				aboutUsDialoug_InteractiveButtons[i].SetActive(false);
			}

		aboutUs_Text_UI.text = aboutUs_text;
		
	}

    void OnEnable()
    {

        // Paired with the removal in OnDisable, so a disabled or destroyed menu stops receiving
        // reward callbacks.
        ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted;
    }

    void OnDisable()
    {

        ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted;
    }

    /// <summary>
    /// Slider references are handed to the sound manager before the saved volumes are applied; both
    /// volumes default to 1 when they were never saved.
    /// </summary>
    void Start () {

		SoundManager_Script._instance.volumeSilder = volumeSilder_ref;

		SoundManager_Script._instance.musicSilder = musicSilder_ref;

		SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);

		SoundManager_Script._instance.set_AudioListinerVolume(PlayerPrefs.GetFloat("savedVolume", 1f));

		SoundManager_Script._instance.set_AudioListinerMusic(PlayerPrefs.GetFloat("savedMusicVolume", 1));

		StartCoroutine(loadScreenDisplay());

		// GetInt returns 0 for a missing key, so the first launch grants 500 coins once and then
		// marks the key.
		if (PlayerPrefs.GetInt("userCame_FirstTime") == 0)
		{
			PlayerPrefs.SetInt("userCame_FirstTime", 1);

			MyStoreHandler.myStoreInstance.setTotalCoins(500);
		}

		totalCoinsEarned_text.text = MyStoreHandler.myStoreInstance.getTotalCoins().ToString();

		MyStoreHandler.myStoreInstance.RemoveAdsButton = removeAds;

		MyStoreHandler.myStoreInstance.unlockAllButton = unlockAllButton;

		showMainMenuAds();
		
		// Only the exact value "Yes" jumps straight to level selection. The key is deleted so this
		// happens once, and ChartBoastPart is set so the next showMainMenuAds call shows its ad.
		if(PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
		{
			playButton();
			
			PlayerPrefs.DeleteKey("Coming_From_GP");
			
			PlayerPrefs.SetInt("ChartBoastPart", 1);
		}
	}

	/// <summary>
	/// Only starts the video; the level unlock happens in rewardedAdCompleted when ConsoliAds
	/// raises its shown event.
	/// </summary>
	public void showRewardedAd() 
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		ConsoliPELDERIXUtills.showRewardedVideo();

    }

    private void rewardedAdCompleted()
    {
        // Each completed rewarded video unlocks one more level. For example, unlockLevel 3 becomes
        // 4, and levelCheck then enables buttons 0 to 3. Once the count reaches level.Length, the
        // reward button is hidden.
        PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1);
        ConsoliPELDERIXUtills.logScreen("User Unlocked Level No: " + PlayerPrefs.GetInt("unlockLevel", 1) + " from Rewarded Ad");
        if (PlayerPrefs.GetInt("unlockLevel") >= level.Length)
            rewardedAdsButton.SetActive(false);
        levelCheck();
    }
	
	public void privacyPolicy(string url) 
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		Application.OpenURL(url);


	}

	public void yesPlaneConfirmation()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		notEnoughCoins.SetActive(false);
		// Without loadStore, the confirmation starts the level saved in Selected_level. With it,
		// the store opens and plane selection closes.
		if (!loadStore)
		{
			notEnoughCoins.SetActive(false);
			store.SetActive(false);

			PlayLevel(PlayerPrefs.GetInt("Selected_level"));
		}
		else
		{
			store.SetActive(true);
			notEnoughCoins.SetActive(false);
			planeSelection.SetActive(false);
		}

	}

	public void noPlaneConfirmation()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		notEnoughCoins.SetActive(false);
	}

	void showMainMenuAds()
	{
        // ChartBoastPart works as a one-shot flag: Start sets it, and it is cleared here after the
        // ad call, so the ad shows once per setting.
        if (PlayerPrefs.GetInt("ChartBoastPart")==1)
        {
            ConsoliPELDERIXUtills.showAd(1);
            PlayerPrefs.SetInt("ChartBoastPart", 0);
        }
	}

	IEnumerator loadScreenDisplay()
	{
		Debug.Log ("Banner Call Sent Now Show Ad = Banner");

        ConsoliPELDERIXUtills.showBanner();

		loadingScreenObject.SetActive (true);


		// The loading overlay covers the menu for four seconds of scaled time after the banner
		// request.
		yield return new WaitForSeconds (4);

        loadingScreenObject.SetActive(false);

	}

	void Update ()
	{
		#region Android_Back_Button

		// On the main menu, back asks for the exit ad; in level or plane selection, back moves up one screen.
		if (!inLevelSelection && !inPlaneSelection)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				

				if(SoundManager_Script._instance != null)
					SoundManager_Script._instance.buttonClickSound();

				Debug.Log ("Interstitial Call Sent Now Show Ad = AppExit Interstitial");

                ConsoliPELDERIXUtills.showExitAd();
			}
		}
		else
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			backButton();
		}

		#endregion
	}

	public void aboutUsDialoug(bool show)
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		if (show)
			aboutUs_Dialoug.SetActive(true);
		else if (!show)
			aboutUs_Dialoug.SetActive(false);
	}
	
	public void settingsDialoug(bool show)
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		if (show)
			settings_Dialoug.SetActive(true);
		else if (!show)
			settings_Dialoug.SetActive(false);
	}

	public void rateUSButton()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

        ConsoliAds.Instance.LogScreen("User Rated from Main Menu Button");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());


    }

	public void moreAppsButton()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

        ConsoliAds.Instance.LogScreen("User Rated from Main Menu Button");
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());


    }
	
	public void visitFacebook()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		Application.OpenURL (fb_Link);
	}
	
	public void visitYoutube()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		Application.OpenURL (youTube_Link);
	}

	public void visitTwitter()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		Application.OpenURL(twitterLink);
	}

	public void visitGooglePlus()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		Application.OpenURL (gPlus_Link);
	}
	public void handlerIAPItem(string id)
	{
		PELDERIXInAppPurchases.PurchaseItem (id, this);
	}
	
	public void playButton()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		main_menu_screen.SetActive (false);
		level_selection.SetActive (true);
		inLevelSelection = true;
        level_selection_initaliztion();
	}

	public void changeQuality_Settings(int option)
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

			// Options 1, 2 and 3 map to quality levels 1, 3 and 5 in the project's quality list.
			// vSync is turned off in each case, and only option 3 sets antiAliasing to 1. One
			// check mark is shown per option. Any other value changes nothing beyond the click
			// sound.
			switch (option) {
		case 1:
			QualitySettings.SetQualityLevel(1, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			
			lowCheck.SetActive(true);
			mediumCheck.SetActive(false);
			highCheck.SetActive(false);
				break;

		case 2:
			QualitySettings.SetQualityLevel(3, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			
			lowCheck.SetActive(false);
			mediumCheck.SetActive(true);
			highCheck.SetActive(false);
				break;
		case 3:
			QualitySettings.SetQualityLevel(5, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 1;
			
			lowCheck.SetActive(false);
			mediumCheck.SetActive(false);
			highCheck.SetActive(true);
				
				break;
				
				
			}

	}



	public void level_selection_initaliztion ()
	{
		
		

		Time.timeScale = 1;

		// GetInt returns 0 if unlockLevel was never saved, so these buttons stay visible until the
		// saved count reaches the number of level buttons.
		if (PlayerPrefs.GetInt ("unlockLevel") >= level.Length) {
			unlockAllButton.SetActive(false);
			rewardedAdsButton.SetActive(false);
		}
        ConsoliAds.Instance.LogScreen("Showing Level Selection Screen");
        levelCheck ();
	}
	


	public void levelCheck()
	{
		// Enables buttons 0 to unlockLevel-1, up to the last button. Buttons are only ever enabled
		// here, never turned off.
		playerPrefUnlockValue = PlayerPrefs.GetInt ("unlockLevel", 1);
		for (int i = 0; i < playerPrefUnlockValue && i < level.Length; i++) {
			level[i].GetComponent<Button>().interactable=true;

		}
		
	}

	public void PlayLevel (int levelNumber)
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		// Levels 1 and 5 skip plane selection and load the game directly. Every other level opens
		// the plane panel, shows the current coins, and hides the lock overlay (first child) for
		// each plane whose unlockedPlane_N key is "yes".
		if (levelNumber == 1 || levelNumber == 5)
		{
			PlayerPrefs.SetInt("Selected_level", levelNumber);

			startPlayingGame();
		} else
		{
			planeSelection.SetActive(true);
			level_selection.SetActive(false);
			// The flags are swapped so the back key returns from plane selection to level
			// selection.
			inLevelSelection = false;
			inPlaneSelection = true;
			planeSelection_Coins.text = MyStoreHandler.myStoreInstance.getTotalCoins().ToString();
			PlayerPrefs.SetInt("Selected_level", levelNumber);

			if (PlayerPrefs.GetString("unlockedPlane_1")== "yes")
				planeLocked[0].transform.GetChild(0).gameObject.SetActive(false);

			if (PlayerPrefs.GetString("unlockedPlane_2")== "yes")
				planeLocked[1].transform.GetChild(0).gameObject.SetActive(false);

			if (PlayerPrefs.GetString("unlockedPlane_3")== "yes")
				planeLocked[2].transform.GetChild(0).gameObject.SetActive(false);

			if (PlayerPrefs.GetString("unlockedPlane_4")== "yes")
				planeLocked[3].transform.GetChild(0).gameObject.SetActive(false);

			if (PlayerPrefs.GetString("unlockedPlane_5")== "yes")
				planeLocked[4].transform.GetChild(0).gameObject.SetActive(false);

		 }
	}
	
	public void unlockPlane()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		// Paid planes map to zero-based store products, so plane 3 buys product 2. Plane 0 leaves
		// this button disabled in planeSelectedStartPlaying.
		MyStoreHandler.myStoreInstance.buyProduct(PlayerPrefs.GetInt("Selected_plane") - 1);

	}
	

	public void planeSelectedStartPlaying(int planeNumber)
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		PlayerPrefs.SetInt("Selected_plane", planeNumber);

		turnOnSelectedPlane(planeNumber);
		// Plane 0 is always playable. Plane n from 1 to 5 is playable when the lock overlay on
		// planeLocked[n-1] is hidden, which PlayLevel does from PlayerPrefs. Otherwise the unlock
		// button is enabled, Play is hidden and the price of product n-1 is shown. For example,
		// plane 2 with planeLocked[1]'s child still active shows the cost of product 1.
		if (planeNumber == 0)
		{
			planeLockedToBeUnlocked.transform.parent.gameObject.SetActive(false);
			startPlaying_Level.SetActive(true);
			unlockPlaneButton.GetComponent<Button>().interactable = false;
		}
		else
			if (planeNumber == 1 && !planeLocked[0].transform.GetChild(0).gameObject.activeSelf)
			{
				startPlaying_Level.SetActive(true);
				planeLockedToBeUnlocked.transform.parent.gameObject.SetActive(false);
				unlockPlaneButton.GetComponent<Button>().interactable = false;
			}
		    else
			   if (planeNumber == 2 && !planeLocked[1].transform.GetChild(0).gameObject.activeSelf)
			   {
				   startPlaying_Level.SetActive(true);
				   planeLockedToBeUnlocked.transform.parent.gameObject.SetActive(false);
				   unlockPlaneButton.GetComponent<Button>().interactable = false;
			   }
		        else
			        if (planeNumber == 3 && !planeLocked[2].transform.GetChild(0).gameObject.activeSelf)
			        {
				        startPlaying_Level.SetActive(true);
				        planeLockedToBeUnlocked.transform.parent.gameObject.SetActive(false);
				        unlockPlaneButton.GetComponent<Button>().interactable = false;
			        }
					else
					if (planeNumber == 4 && !planeLocked[3].transform.GetChild(0).gameObject.activeSelf)
					{
						startPlaying_Level.SetActive(true);
						planeLockedToBeUnlocked.transform.parent.gameObject.SetActive(false);
						unlockPlaneButton.GetComponent<Button>().interactable = false;
					}
					else
						if (planeNumber == 5 && !planeLocked[4].transform.GetChild(0).gameObject.activeSelf)
						{
							startPlaying_Level.SetActive(true);
							planeLockedToBeUnlocked.transform.parent.gameObject.SetActive(false);
							unlockPlaneButton.GetComponent<Button>().interactable = false;
						}
						else
			   {
				   unlockPlaneButton.GetComponent<Button>().interactable = true;
				   startPlaying_Level.SetActive(false);
				   planeLockedToBeUnlocked.transform.parent.gameObject.SetActive(true);
				   planeLockedToBeUnlocked.text = MyStoreHandler.myStoreInstance.returnCostOfProduct(planeNumber - 1).ToString();
			   }
		        
	}
	
	void turnOnSelectedPlane(int planeNumber)
	{
		for (int i=0; i<allPlanes.Length; i++)
		{
			allPlanes[i].SetActive(false);
		}
		
		// Every plane is hidden first so only the chosen index stays active; planeNumber must be a
		// valid allPlanes index.
		allPlanes [planeNumber].SetActive (true);
	}
	
	public void startPlayingGame()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		loadingScreenObject.SetActive(true);


		// Loads build index 2; the choices saved in Selected_level and Selected_plane stay in
		// PlayerPrefs for that scene.
		SceneManager.LoadScene (2);
	
	}
	
	public void backButton ()
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();


		// From level selection, back returns to the main menu and may show the menu ad. From plane
		// selection, it returns to level selection. Otherwise, when loadStore is set, the store
		// flow closes back to the main menu.
		if (!inPlaneSelection && inLevelSelection) {
			main_menu_screen.SetActive (true);
			level_selection.SetActive(false);

			planeSelection.SetActive(false);
			inLevelSelection = false;
			inPlaneSelection = false;
			showMainMenuAds();
		}
		else
		if (inPlaneSelection && !inLevelSelection) {
			main_menu_screen.SetActive (false);
			level_selection.SetActive(true);
			
			planeSelection.SetActive(false);
			inLevelSelection = true;
			inPlaneSelection = false;
		}
		else
		if (loadStore) {
			loadStore = false;
			main_menu_screen.SetActive (true);
			level_selection.SetActive(false);

			planeSelection.SetActive(false);
			inLevelSelection = false;
			inPlaneSelection = false;
		}
	}
	

	
	public void storeState(bool show)
	{
		if (SoundManager_Script._instance != null)
			SoundManager_Script._instance.buttonClickSound();

		if(show){
			store.SetActive(true);
		}
		else{
			store.SetActive(false);
		}
	}
}
