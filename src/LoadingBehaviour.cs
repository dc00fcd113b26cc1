/*
 * Runs the loading screen: it frees memory, restores the per-mission shared state and waits one
 * second. It then asynchronously loads the scene chosen for the current mission while Update draws
 * the progress. Mission numbers do not map one-to-one to scenes, and several missions share a
 * scene.
 */
using UnityEngine;
using System.Collections;

using GlobalInfo;

public class LoadingBehaviour : MonoBehaviour {
	
	AsyncOperation operation;
	
	public GameObject ProgressBar;
	public GameObject Percentage;
	
	bool loadStarted = false;

	IEnumerator Start () 
	{
		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		Reset();
		
		// Clamping guarantees that one of the switch cases below matches, so operation is set
		// before the wait loop runs.
		MainGameInfo.currentMission = Mathf.Clamp(MainGameInfo.currentMission, 0, 14);

		

		yield return new WaitForSeconds(1);
		
		loadStarted = true;
		
		
		// Missions 0 and 1 share scene 3, missions 7 to 9 share scene 9, and missions 10 and 12
		// share scene 10; mission 11 loads scene 13.
		switch(MainGameInfo.currentMission)
		{
		case 0:
			operation = Application.LoadLevelAsync(3);
			break;
		
		case 1:
			operation = Application.LoadLevelAsync(3);		
			break;
		
		case 2:
			operation = Application.LoadLevelAsync(4);
			break;
	
		case 3:
			operation = Application.LoadLevelAsync(5);
			break;
		
		case 4:
			operation = Application.LoadLevelAsync(6);			
			break;
		
		case 5:
			operation = Application.LoadLevelAsync(7);
			break;
		
		case 6:
			operation = Application.LoadLevelAsync(8);
			break;
		
		case 7:
			operation = Application.LoadLevelAsync(9);
			break;
		
		case 8:
			operation = Application.LoadLevelAsync(9);
			break;
		
		case 9:
			operation = Application.LoadLevelAsync(9);
			break;
		
		case 10:
			operation = Application.LoadLevelAsync(10);
			break;
		
		case 11:
			operation = Application.LoadLevelAsync(13);
			break;
		
		case 12:
			operation = Application.LoadLevelAsync(10);
			break;
		
		case 13:
			operation = Application.LoadLevelAsync(11);
			break;
		
		case 14:
			operation = Application.LoadLevelAsync(12);
			break;
		}

		while (!operation.isDone)
		{
			yield return 0;
		}

			
	}
	
	void Update () 
	{
		// This is null during the first second, before Start picks a scene.
		if(operation != null)
		{

			// Async progress stops at 0.9 until the scene activates, so 0.1 is added to let the
			// bar reach full. For example, a progress of 0.45 gives a bar size of 0.55 and the
			// label 55%.
			ProgressBar.GetComponent<UIScrollBar>().barSize = (operation.progress+0.1f);
			Percentage.GetComponent<UILabel>().text = ((int)((operation.progress+0.1f)*100f)).ToString() + "%";
		}
	}

	/// <summary>
	/// Unity also calls a method with this name in the editor when the component is added or reset.
	/// The sound and music flags, currentMission and maxLevelIndex are left untouched here.
	/// </summary>
	void Reset()
	{
		
		MainGameInfo.chHor_Speed = 0f;
		MainGameInfo.chVer_Speed = 0f;
		MainGameInfo.scrHor_Speed = 0f;
		MainGameInfo.scrVer_Speed = 0f;
		MainGameInfo.m4_vertAngle = 0f;
		MainGameInfo.whiteEagle_vertAngle = 0f;
		
		MainGameInfo.health = 100f;
		MainGameInfo.gameTime = 0f;
		MainGameInfo.distanceToTarget = 0f;
		
		MainGameInfo.fireLaunchedFlag = false;
		MainGameInfo.pauseFlag = false; 
		MainGameInfo.aimFlag = false;
		MainGameInfo.shotPeriod = false;
		MainGameInfo.sitFlag = false;
		MainGameInfo.reloading = false;
		MainGameInfo.vehicleExplosionFlag = false;
		MainGameInfo.meleeAttackingFlag = false;
		MainGameInfo.animActionFlag = false;
		MainGameInfo.levelComplete = false;
		MainGameInfo.aimReady = false;
		MainGameInfo.specialCam = false;
		MainGameInfo.autoAim = false;
		MainGameInfo.readyToShot = false;
		
		MainGameInfo.crossHair_Pos = Vector2.zero;
		MainGameInfo.bulletCounter  = 0;
		MainGameInfo.grenadeCount  = 0;
		MainGameInfo.currentBulletCount  = 0;
		MainGameInfo.currentGrenadeCount  = 0;
		
		MainGameInfo.destroyedVehicleCount = 0;
		MainGameInfo.targetPos = Vector3.zero;
		
		MainGameInfo.switchWeapon = false;
		MainGameInfo.aimedPos = Vector3.zero;
		
		MainGameInfo.currentWeaponType = WeaponType.M4;
	
		
		MainGameInfo.m4_Health_Damage = 3f;
		MainGameInfo.ak_Health_Damage = 2.5f;
		MainGameInfo.white_Health_Damage = 10f;
		MainGameInfo.grenade_Health_Damage = 100f;
		MainGameInfo.readyToShot = false;
		MainGameInfo.levelFail = false;
	}
}
