/*
 * Checks the main menu and the loading screen as Program.Build lays them out, driving them with
 * Host.Run frames and direct calls of their button methods. The GameTest constructor runs before
 * each test: it empties the scene, the saved prefs and the shared MainGameInfo fields, and
 * redirects the console so the ad, link and quit lines can be matched. Its levelLoaded hook only
 * records the level number, so a load shows up in loaded and nothing new is built. Parallel runs
 * are off because Host, PlayerPrefs, the console and MainGameInfo are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GlobalInfo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, with the levels built as the example builds them.
public class GameTest
{
	protected StringWriter output = new StringWriter();
	protected int loaded;

	public GameTest()
	{
		Host.Clear();
		// loaded stays 0 until a level load happens, which lets the tests see that a start did
		// nothing.
		Host.levelLoaded = level => loaded = level;
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
		MainGameInfo.soundFlag = true;
		MainGameInfo.pauseFlag = false;
		MainGameInfo.shotPeriod = false;
		MainGameInfo.health = 100;
		MainGameInfo.currentMission = 0;
	}
}

public class MenuTests : GameTest
{
	MainMenuBehaviour Open(int maxLevels)
	{
		// The progress is saved before the build so the menu can read it. One second of frames
		// then lets the menu open fully.
		PlayerPrefs.SetInt("MaxLevels", maxLevels);
		MainMenuBehaviour menu = (MainMenuBehaviour)Program.Build(1);
		Host.Run(1);
		return menu;
	}

	[Fact]
	public void OpeningUnlocksTheSavedMissionsAfterHalfASecond()
	{
		PlayerPrefs.SetInt("MaxLevels", 3);
		PlayerPrefs.SetFloat("Sensitivity", 4);
		MainMenuBehaviour menu = (MainMenuBehaviour)Program.Build(1);
		// At 0.4 s the slider already shows the saved sensitivity as a tenth, 4 as 0.4, but the
		// buttons are still locked. By 0.8 s a saved 3 has unlocked buttons 0 to 3, four in all.
		Host.Run(0.4f);
		Assert.Equal(0.4f, menu.SensitivityBar.GetComponent<Slider>().value);
		Assert.False(menu.missionButs[0].interactable);
		Host.Run(0.4f);
		Assert.Equal(Enumerable.Range(0, 15).Select(i => i <= 3), menu.missionButs.Select(b => b.interactable));
		Assert.True(menu.mainMenuPanel.activeSelf && menu.soundButton.activeSelf && !menu.soundOfButton.activeSelf);
		Assert.Contains("banner shown", output.ToString());
		Assert.Contains("sequence 0", output.ToString());

		Host.Clear();
		// A saved 20 is held to 14, the last of the fifteen indices, and unlocks every button.
		menu = Open(20);
		Assert.Equal(14, MainGameInfo.maxLevelIndex);
		Assert.All(menu.missionButs, b => Assert.True(b.interactable));
	}

	[Fact]
	public void PlayAndBackFromSettingsSaveTheSensitivity()
	{
		MainMenuBehaviour menu = Open(0);
		Slider slider = menu.SensitivityBar.GetComponent<Slider>();
		// The slider is saved as ten times its value, both on Play and on Back from settings: 0.5
		// gives 5 and 0.25 gives 2.5.
		slider.value = 0.5f;
		menu.OnPlayButtonClicked();
		Assert.False(menu.mainMenuPanel.activeSelf);
		Assert.True(menu.missionSelectPanel.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetFloat("Sensitivity"));

		menu.OnSettingButtonClicked();
		Assert.True(menu.SettingPanel.activeSelf);
		slider.value = 0.25f;
		menu.OnBackFromSetting();
		Assert.False(menu.SettingPanel.activeSelf);
		Assert.True(menu.mainMenuPanel.activeSelf);
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("Sensitivity"));
	}

	[Fact]
	public void SoundToggleFlipsButtonsAndVolume()
	{
		MainMenuBehaviour menu = Open(0);
		menu.OnSoundButtonClicked();
		Assert.False(MainGameInfo.soundFlag);
		Assert.True(!menu.soundButton.activeSelf && menu.soundOfButton.activeSelf);
		Assert.Equal(0, AudioListener.volume);
		menu.OnSoundButtonClicked();
		Assert.True(MainGameInfo.soundFlag);
		Assert.True(menu.soundButton.activeSelf && !menu.soundOfButton.activeSelf);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void OnlyAnUnlockedChoiceShowsItsBriefingAndStarts()
	{
		MainMenuBehaviour menu = Open(1);
		// With a saved 1 the second mission is open. Choosing it sets the zero-based mission 1 and
		// shows only its briefing.
		menu.OnMission_2();
		Assert.Equal(1, MainGameInfo.currentMission);
		Assert.Equal(Enumerable.Range(0, 15).Select(i => i == 1), menu.missionBriefings.Select(b => b.activeSelf));
		menu.OnMissionSelectClicked();
		Assert.False(menu.missionSelectPanel.activeSelf);
		Assert.True(menu.missionBriefingPanel.activeSelf);

		menu.OnMissionSelectBackButtonClicked();
		// Back clears the choice to -1 and hides the briefings, and a start with no choice loads
		// nothing.
		Assert.Equal(-1, MainGameInfo.currentMission);
		Assert.All(menu.missionBriefings, b => Assert.False(b.activeSelf));
		menu.OnMissionStartPressed();
		Assert.Equal(0, loaded);

		// The sixth mission is locked: choosing it shows nothing and leaves an earlier choice of
		// mission 0 in place. Starting that choice loads level 2, the loading screen.
		menu.OnMission_6();
		Assert.All(menu.missionBriefings, b => Assert.False(b.activeSelf));
		menu.OnMissionStartPressed();
		Assert.Equal(0, loaded);

		menu.OnMission_1();
		menu.OnMission_6();
		Assert.Equal(0, MainGameInfo.currentMission);
		menu.OnMissionStartPressed();
		Assert.Equal(2, loaded);
		Assert.Contains("banner hidden", output.ToString());
	}

	[Fact]
	public void ExitPanelStoreLinksAndQuit()
	{
		MainMenuBehaviour menu = Open(0);
		menu.OnExitButtonClicked();
		Assert.True(menu.exitPanel.activeSelf);
		menu.OnBackFromExit();
		Assert.False(menu.exitPanel.activeSelf);
		menu.OnMoreButtonClicked();
		menu.OnRateButtonClicked();
		menu.OnReallyExit();
		Assert.Matches("OpenURL https://play.google.com/store/apps/dev\\?id=.*\nOpenURL https://play.google.com/store/apps/details\\?id=.*\nApplication.Quit", output.ToString());
	}

	[Fact]
	public void LoadingResetsTheMissionStateAndLoadsItsLevel()
	{
		MainGameInfo.health = 5;
		MainGameInfo.levelFail = true;
		MainGameInfo.m4_Health_Damage = MainGameInfo.ak_Health_Damage = MainGameInfo.white_Health_Damage = MainGameInfo.grenade_Health_Damage = 0;
		MainGameInfo.soundFlag = false;
		MainGameInfo.maxLevelIndex = 8;
		MainGameInfo.currentMission = 8;
		LoadingBehaviour loading = (LoadingBehaviour)Program.Build(2);
		// 1.1 s is 55 frames. The bar must have moved but not finished, and the label shows it as
		// a whole percent, so 0.45 gives "45%".
		Host.Run(1.1f);
		float bar = loading.ProgressBar.GetComponent<UIScrollBar>().barSize;
		Assert.InRange(bar, 0.2f, 0.9f);
		Assert.Equal((int)(bar * 100) + "%", loading.Percentage.GetComponent<UILabel>().text);
		Assert.Equal(0, loaded);
		// Half a second more finishes the load. Mission 8 brings level 9 and resets health, the
		// fail flag and the four damage values, while the sound flag and the unlocked index stay.
		Host.Run(0.5f);
		Assert.Equal(9, loaded);
		Assert.Equal(100, MainGameInfo.health);
		Assert.False(MainGameInfo.levelFail);
		Assert.Equal(new[] { 3, 2.5f, 10, 100 }, new[] { MainGameInfo.m4_Health_Damage, MainGameInfo.ak_Health_Damage, MainGameInfo.white_Health_Damage, MainGameInfo.grenade_Health_Damage });
		Assert.False(MainGameInfo.soundFlag);
		Assert.Equal(8, MainGameInfo.maxLevelIndex);

		// With no mission chosen, -1, the loading screen brings level 3.
		MainGameInfo.currentMission = -1;
		Program.Build(2);
		Host.Run(1.5f);
		Assert.Equal(3, loaded);
	}
}
