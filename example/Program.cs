// The start, playing Unity's part: it builds each level's objects as its scene would, with blank
// placeholders for art and prefabs, runs the frames on the engine's stand-in, passes on the
// player's commands from standard input and prints what the screen would show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GlobalInfo;

public static class Program
{
	/// <summary>
	/// The script that receives the player's commands. The levelLoaded hook replaces it on every
	/// level load, so commands after a load reach the new level's script.
	/// </summary>
	static MonoBehaviour current;

	public static void Main()
	{
		// The hook has to be in place before LoadLevel(1). LoadLevel empties Host.objects and then
		// calls the hook to rebuild; without it, current stays null and the first command throws.
		Host.levelLoaded = level => current = Build(level);
		// Application.Quit raises quitting, so an exit chosen in the menu ends the process and the
		// read loop with it.
		Application.quitting += () => Environment.Exit(0);
		Application.LoadLevel(1);
		// One second of 0.02 s frames, 50 in all, so the scripts' Start methods and first waits
		// run before the first print.
		Host.Run(1);
		Print();
		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			// Each command advances 1.1 s, which is 55 frames, unless it is wait. Then its number
			// sets the time, so "wait 3" runs 150 frames.
			float seconds = 1.1f;
			if(words[0] == "wait")
				seconds = float.Parse(words[1]);
			else if(words[0] == "fire" || words[0] == "release")
			{
				// The flag is set before the message is sent. It keeps that value while the frames
				// below run, so it stays true from fire until release.
				MainGameInfo.shotPeriod = words[0] == "fire";
				current.gameObject.SendMessage(MainGameInfo.shotPeriod ? "OnCharacterShotPressed" : "OnCharacterShotReleased");
			}
			else if(words[0] == "grenade")
				Grenade(new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3])));
			else
				current.gameObject.SendMessage(words[0], words.Length > 1 ? float.Parse(words[1]) : null);
			Host.Run(seconds);
			Print();
		}
	}

	static void Print()
	{
		// Hidden objects are neither listed nor counted.
		GameObject[] shown = Host.objects.Where(go => go.activeSelf).ToArray();
		Console.WriteLine("level " + Application.loadedLevel + ", mission " + MainGameInfo.currentMission + ", health " + MainGameInfo.health);
		// Instantiate names its copies with "(Clone)", so copies are left out of this list. They
		// are only counted on the next line, where Count matches them by the start of their name.
		Console.WriteLine("shown: " + string.Join(", ", shown.Where(go => !go.name.EndsWith("(Clone)")).Select(Show)));
		Console.WriteLine("cartridges " + Count(shown, "Cartridge") + ", shells " + Count(shown, "Shell") + ", explosions " + Count(shown, "Explosion"));
	}

	/// <summary>
	/// The first widget found decides the suffix, tried in this order, as in "Mission3 unlocked" or
	/// "Sensitivity 0.4". An object with none of them shows only its name.
	/// </summary>
	static string Show(GameObject go)
	{
		if(go.GetComponent<Button>() != null)
			return go.name + (go.GetComponent<Button>().interactable ? " unlocked" : " locked");
		if(go.GetComponent<Slider>() != null)
			return go.name + " " + go.GetComponent<Slider>().value;
		if(go.GetComponent<UILabel>() != null)
			return go.name + " " + go.GetComponent<UILabel>().text;
		if(go.GetComponent<UIScrollBar>() != null)
			return go.name + " " + go.GetComponent<UIScrollBar>().barSize;
		return go.name;
	}

	static int Count(GameObject[] shown, string name) => shown.Count(go => go.name.StartsWith(name));

	static GameObject Make(string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	// A prefab is an asset, not a scene object.
	static GameObject Prefab(string name)
	{
		GameObject go = Make(name);
		// The GameObject constructor adds every object to Host.objects. Taking the template out
		// keeps it out of the frames, OverlapSphere and the printout, while Instantiate can still
		// copy its name, tag and active state.
		Host.objects.Remove(go);
		return go;
	}

	// A grenade that hits something at the point.
	public static void Grenade(Vector3 point)
	{
		GameObject grenade = Make("Grenade");
		grenade.AddComponent<GrenadeBehaviour>().explosion = Prefab("Explosion");
		// Plays the physics' part: the grenade is handed one contact at the point at once, with no
		// flight.
		grenade.SendMessage("OnCollisionEnter", new Collision(point));
	}

	// The level's objects, as its scene holds them; returns the script that takes the input.
	public static MonoBehaviour Build(int level)
	{
		// Level 1 is the menu and level 2 the loading screen; every other number builds a gun
		// level.
		if(level == 1)
		{
			MainMenuBehaviour menu = Make("Menu").AddComponent<MainMenuBehaviour>();
			menu.mainMenuPanel = Make("MainMenuPanel");
			menu.missionSelectPanel = Make("MissionSelectPanel", false);
			menu.missionBriefingPanel = Make("BriefingPanel", false);
			menu.exitPanel = Make("ExitPanel", false);
			menu.SettingPanel = Make("SettingPanel", false);
			menu.soundButton = Make("SoundOn");
			menu.soundOfButton = Make("SoundOff");
			menu.SensitivityBar = Make("Sensitivity");
			menu.SensitivityBar.AddComponent<Slider>();
			// Fifteen missions, all locked when built; the menu unlocks them from the saved
			// progress.
			menu.missionButs = new Button[15];
			menu.missionBriefings = new GameObject[15];
			for(int i = 0; i < 15; i++)
			{
				menu.missionButs[i] = Make("Mission" + (i + 1)).AddComponent<Button>();
				menu.missionButs[i].interactable = false;
				menu.missionBriefings[i] = Make("Briefing" + (i + 1), false);
			}
			return menu;
		}
		if(level == 2)
		{
			LoadingBehaviour loading = Make("Loading").AddComponent<LoadingBehaviour>();
			loading.ProgressBar = Make("ProgressBar");
			loading.ProgressBar.AddComponent<UIScrollBar>();
			loading.Percentage = Make("Percentage");
			loading.Percentage.AddComponent<UILabel>();
			return loading;
		}

		// The tag and the Camera component let Camera.main find this object, and the CameraShake
		// is there for hits to jolt.
		GameObject camera = Make("MainCamera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 2, -5);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraShake>();
		// Two tagged enemies with colliders, one near at z 8 and one far at z 60, for
		// OverlapSphere to find or miss by distance.
		for(int i = 0; i < 2; i++)
		{
			GameObject enemy = Make(i == 0 ? "EnemyNear" : "EnemyFar");
			enemy.tag = "AIPlayer";
			enemy.transform.position = new Vector3(0, 0, i == 0 ? 8 : 60);
			enemy.AddComponent<Collider>();
		}

		GameObject gun = Make("Gun");
		MonoBehaviour script;
		// Levels 3 and 11 get the Animator-driven gun, level 5 the gatling, and all others the
		// gunship.
		if(level == 3 || level == 11)
		{
			gun.AddComponent<Animator>().enabled = false;
			Level3PlayerBehaviour player = gun.AddComponent<Level3PlayerBehaviour>();
			player.explosion = Make("Explosion", false);
			player.flame = Make("Flame", false);
			player.muzzleFlash = Make("MuzzleFlash", false);
			player.instPos = gun.transform;
			script = player;
		}
		else
		{
			gun.AddComponent<Animation>().enabled = false;
			if(level == 5)
			{
				Level5GattlingBehaviour gatling = gun.AddComponent<Level5GattlingBehaviour>();
				gatling.bulletImpactPanel = Make("ImpactPanel", false);
				gatling.gunShell = Prefab("Shell");
				gatling.bulllet_Pos = gun.transform;
				script = gatling;
			}
			else
			{
				GunshipBehaviour gunship = gun.AddComponent<GunshipBehaviour>();
				gunship.spd = 10;
				gunship.waypoints = new Transform[3];
				for(int i = 0; i < 3; i++)
				{
					gunship.waypoints[i] = Make("Waypoint" + (i + 1)).transform;
					// The three points come to (0, 20, 50), (50, 20, 0) and (-50, 20, 0): a
					// triangle 20 up that the gunship is expected to fly in a loop.
					gunship.waypoints[i].position = new Vector3(i == 0 ? 0 : 150 - 100 * i, 20, i == 0 ? 50 : 0);
				}
				script = gunship;
			}
			((dynamic)script).body = gun.transform;
		}
		// dynamic sets these fields by name on whichever gun script was added. A script lacking
		// one fails with a binder exception at run time, not at compile time.
		dynamic wired = script;
		wired.mgCatridge = Prefab("Cartridge");
		wired.catridge_Pos = gun.transform;
		wired.mainBlood = Make("Blood", false);
		wired.noiseSplat = Make("Noise", false);
		wired.hdBloodSplat = new[] { Make("Splat1", false), Make("Splat2", false), Make("Splat3", false) };
		return script;
	}
}
