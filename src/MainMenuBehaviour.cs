/*
 * Runs the main menu: it restores the saved sensitivity and unlock progress, unlocks mission
 * buttons up to the saved index, and switches between the menu, settings, exit, mission select and
 * briefing panels. Mission buttons store a choice in the shared currentMission and show its
 * briefing, and the start button moves on only once a mission is chosen. Sensitivity is saved as
 * the slider value times 10 when play is pressed or settings close. AdManager is called at startup
 * and on most panel changes.
 */
using UnityEngine;
using System.Collections;

using GlobalInfo;
using UnityEngine.UI;

public class MainMenuBehaviour : MonoBehaviour 
{	
	public GameObject mainMenuPanel;
	public GameObject missionSelectPanel;
	public GameObject missionBriefingPanel;
	
	public GameObject soundButton;
	public GameObject soundOfButton;
	public GameObject[] missionBriefings;

	public Button[] missionButs;
	
	public GameObject exitPanel;
	public GameObject SettingPanel;
	public GameObject SensitivityBar;

	int levelIndex= 0;
	
	
	IEnumerator Start () 
	{
		// Sensitivity is stored as the slider value times 10, so the default of 10 sets the slider
		// to 1.
		Sensitivity = PlayerPrefs.GetFloat("Sensitivity", 10);
		SensitivityBar.GetComponent<Slider>().value = Sensitivity/10;
		yield return new WaitForSeconds(0.1f);
		
		// PlayerPrefs returns 0 when the key is missing, so on a fresh install only the first
		// mission is unlocked.
		MainGameInfo.maxLevelIndex = PlayerPrefs.GetInt ("MaxLevels");

		MainGameInfo.maxLevelIndex = Mathf.Clamp(MainGameInfo.maxLevelIndex, 0, 14);
		
		// A value of -1 marks that no mission is chosen, and OnMissionStartPressed refuses to load
		// until a mission button replaces it.
		MainGameInfo.currentMission = -1;
		
		if(MainGameInfo.soundFlag)
		{	
			soundButton.SetActive(true);
			soundOfButton.SetActive(false);
			AudioListener.volume = 1;
		}else{

			soundButton.SetActive(false);
			soundOfButton.SetActive(true);
			AudioListener.volume = 0;
		}
		// The main panel appears only after the 0.1 second wait and the sound setup.
		mainMenuPanel.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		if(MainGameInfo.maxLevelIndex != 15)
		{
			// Buttons 0 to maxLevelIndex become interactable and the rest up to 14 do not. With an
			// index of 3, buttons 0 to 3 are on and 4 to 14 are off, and missionButs needs 15
			// entries.
			for(int i = 0; i < MainGameInfo.maxLevelIndex + 1; i++)
			{
				missionButs[i].interactable = true;
			}
			for(int i = MainGameInfo.maxLevelIndex + 1; i < 15; i++)
			{
				missionButs[i].interactable = false;
			}
		}
		else
		{
			for(int i = 0; i < MainGameInfo.maxLevelIndex + 1; i++)
			{
				missionButs[i].interactable = true;
			}
		
		}

		AdManager.Instance.ShowBanner();

		AdManager.Instance.ShowSequence(0);
		
		
	}

	void Update () 
	{
	}

	public void OnPlayButtonClicked()
	{
		
		mainMenuPanel.SetActive(false);
		missionSelectPanel.SetActive(true);


		// The slider is saved here as well as in OnBackFromSetting, so a change is kept even if
		// settings were never closed.
		Sensitivity = SensitivityBar.GetComponent<Slider>().value;
		Sensitivity = Sensitivity*10;
		PlayerPrefs.SetFloat("Sensitivity", Sensitivity);
		
		AdManager.Instance.ShowSequence(1);
	}
	
	public void OnExitButtonClicked()
	{
		// The main panel stays active under the exit panel until OnBackFromExit closes it.
		exitPanel.SetActive(true);
	}
	
	public void OnSettingButtonClicked()
	{
		// This keeps the main panel active behind the settings panel.
		mainMenuPanel.SetActive(true);
		SettingPanel.SetActive(true);
		AdManager.Instance.ShowSequence(0);
		
	}
	
	public void OnMoreButtonClicked()
	{
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}
	
	public void OnRateButtonClicked()
	{		
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.shootergame");
	}
	
	public void OnSoundButtonClicked()
	{
		// Flips the flag and mirrors it in both button states and in the global listener volume,
		// using the same mapping as Start.
		MainGameInfo.soundFlag = !MainGameInfo.soundFlag;
		
		if(MainGameInfo.soundFlag)
		{
			soundButton.SetActive(true);
			soundOfButton.SetActive(false);
			AudioListener.volume = 1;
		}else{
			soundButton.SetActive(false);
			soundOfButton.SetActive(true);
			AudioListener.volume = 0;
		}
		
	}
	
	
	public void OnMissionSelectBackButtonClicked()
	{
		// Clears the choice and hides every briefing, so the start button does nothing until a
		// mission is picked again.
		MainGameInfo.currentMission = -1;
		
		foreach(GameObject go in missionBriefings)
			go.SetActive(false);
		AdManager.Instance.ShowSequence(0);
	}

	public void OnReallyExit()
	{
		Application.Quit();	
	}

	public void OnBackFromExit()
	{
		mainMenuPanel.SetActive(true);
		
		exitPanel.SetActive(false);
		AdManager.Instance.ShowSequence(0);
	}
	public void OnBackFromSetting()
	{
		mainMenuPanel.SetActive(true);
		SettingPanel.SetActive(false);
		
		Sensitivity = SensitivityBar.GetComponent<Slider>().value;
		// The slider value is scaled back up by 10; for example, a slider at 0.5 saves 5.
		Sensitivity = Sensitivity*10;
		PlayerPrefs.SetFloat("Sensitivity", Sensitivity);
		AdManager.Instance.ShowSequence(0);
	}
	
	public void OnMissionSelectClicked()
	{
		missionSelectPanel.SetActive(false);
		missionBriefingPanel.SetActive(true);
		AdManager.Instance.ShowSequence(1);
	}
	
	float Sensitivity;
	
	public void OnMissionStartPressed()
	{
		// This guards against starting with -1, which the loading scene would otherwise clamp to
		// mission 0.
		if(MainGameInfo.currentMission == -1)
			return;

		Application.LoadLevel(2);
		AdManager.Instance.HideBanner();
		 
	}
	
	public void OnMission_1()
	{
		// Mission 0 needs no unlock check; it shows briefing 0 and hides the other 14, so
		// missionBriefings needs 15 entries.
		MainGameInfo.currentMission = 0;
		for(int i = 0; i < 15; i++)
		{
			if(i != 0)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_2() 
	{
		// A locked choice returns before it is stored, so the last unlocked choice stays.
		if(MainGameInfo.maxLevelIndex < 1)
			return;
		// Each OnMission_N handler follows this pattern with index N-1: it needs maxLevelIndex of
		// at least N-1, then shows only that one briefing.
		MainGameInfo.currentMission = 1;
		
		for(int i = 0; i < 15; i++)
		{
			if(i != 1)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_3() 
	{
		if(MainGameInfo.maxLevelIndex < 2)
			return;
		MainGameInfo.currentMission = 2;
		for(int i = 0; i < 15; i++)
		{
			if(i != 2)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_4()
	{
		if(MainGameInfo.maxLevelIndex < 3)
			return;
		MainGameInfo.currentMission = 3;
		for(int i = 0; i < 15; i++)
		{
			if(i != 3)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_5() 
	{
		if(MainGameInfo.maxLevelIndex < 4)
			return;
		MainGameInfo.currentMission = 4;
		for(int i = 0; i < 15; i++)
		{
			if(i != 4)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_6() 
	{
		if(MainGameInfo.maxLevelIndex < 5)
			return;
		MainGameInfo.currentMission = 5;
		for(int i = 0; i < 15; i++)
		{
			if(i != 5)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_7() 
	{
		if(MainGameInfo.maxLevelIndex < 6)
			return;
		MainGameInfo.currentMission = 6;
		for(int i = 0; i < 15; i++)
		{
			if(i != 6)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_8() 
	{
		if(MainGameInfo.maxLevelIndex < 7)
			return;
		MainGameInfo.currentMission = 7;
		for(int i = 0; i < 15; i++)
		{
			if(i != 7)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_9() 
	{
		if(MainGameInfo.maxLevelIndex < 8)
			return;
		MainGameInfo.currentMission = 8;
		for(int i = 0; i < 15; i++)
		{
			if(i != 8)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_10() 
	{
		if(MainGameInfo.maxLevelIndex < 9)
			return;
		MainGameInfo.currentMission = 9;
		for(int i = 0; i < 15; i++)
		{
			if(i != 9)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_11() 
	{
		if(MainGameInfo.maxLevelIndex < 10)
			return;
		MainGameInfo.currentMission = 10;
		for(int i = 0; i < 15; i++)
		{
			if(i != 10)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_12() 
	{
		if(MainGameInfo.maxLevelIndex < 11)
			return;
		MainGameInfo.currentMission = 11;
		for(int i = 0; i < 15; i++)
		{
			if(i != 11)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	public void OnMission_13() 
	{
		if(MainGameInfo.maxLevelIndex < 12)
			return;
		MainGameInfo.currentMission = 12;
		for(int i = 0; i < 15; i++)
		{
			if(i != 12)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	
	public void OnMission_14()
	{
		if(MainGameInfo.maxLevelIndex < 13)
			return;
		MainGameInfo.currentMission = 13;
		for(int i = 0; i < 15; i++)
		{
			if(i != 13)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
	
	public void OnMission_15()
	{
		// The last mission needs the clamp's maximum of 14, so it unlocks only once the saved
		// progress reaches 14 or more.
		if(MainGameInfo.maxLevelIndex < 14)
			return;
		MainGameInfo.currentMission = 14;
		for(int i = 0; i < 15; i++)
		{
			if(i != 14)
				missionBriefings[i].SetActive(false);
			else
				missionBriefings[i].SetActive(true);
		}
	}
}
