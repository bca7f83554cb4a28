using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The settings of one level: where its parking spots go and whether its passengers are picked,
/// dropped, or both.
/// </summary>
[System.Serializable]
public class LevelBasedConfig {
	public GameObject parkingpos1;

	public GameObject parkingpos2;

	public bool pick;

	public bool pickAndDrop;

	public bool drop;
}

/// <summary>
/// Drives the gameplay scene: the gameplay buttons and the level complete and fail dialogs; the
/// static gsh points to the most recently awakened instance.
/// </summary>
public class Gameplay_Script_Handler : MonoBehaviour {
	public static Gameplay_Script_Handler gsh;

	public GameObject player;

	public GameObject playerbus;

	// Indexed by level number, as the saved "Selected_level" is.
	public LevelBasedConfig[] lbconfig;

	public int selectedLevel_Prefs;

	public GameObject[] gamePlayButtons;

	public GameObject levelComplete_Dialoug;

	public GameObject levelFail_Dialoug;

	void Awake()
	{
		gsh = this;

		selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level");
	}

	public void hide_all_game_play_buttons()
	{
		for (int i = 0; i < gamePlayButtons.Length; i++)
			gamePlayButtons[i].SetActive(false);
	}

	public void show_all_game_play_buttons()
	{
		for (int i = 0; i < gamePlayButtons.Length; i++)
			gamePlayButtons[i].SetActive(true);
	}

	public void level_complete_dailoug()
	{
		hide_all_game_play_buttons();

		levelComplete_Dialoug.SetActive(true);

		MyStoreHandler.myStoreInstance.setTotalCoins(MyStoreHandler.myStoreInstance.getTotalCoins() + MyStoreHandler.myStoreInstance.assignCoinsPerLevel(selectedLevel_Prefs));

		if (PlayerPrefs.GetInt("unlockLevel", 1) < selectedLevel_Prefs + 1)
			PlayerPrefs.SetInt("unlockLevel", selectedLevel_Prefs + 1);

		// The dialog pauses the level; the menu sets the time scale back to 1.
		Time.timeScale = 0;
	}

	public void level_fail_dailoug()
	{
		hide_all_game_play_buttons();

		levelFail_Dialoug.SetActive(true);

		Time.timeScale = 0;
	}

	public void homeButton()
	{
		// The menu reads "Yes" on its return and opens level selection at once.
		PlayerPrefs.SetString("Coming_From_GP", "Yes");

		SceneManager.LoadScene(1);
	}
}
