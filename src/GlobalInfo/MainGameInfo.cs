/*
 * Keeps game-wide state in static fields, so the values persist across scene loads and all
 * components share one copy. The menu stores the chosen mission and the unlocked range here. The
 * loading scene resets most per-mission fields before each level, and in-level components share
 * health and firing flags through it. The sound and music flags, the chosen mission and the
 * unlocked index survive that reset.
 */
using UnityEngine;

namespace GlobalInfo{
	public enum WeaponType{
		M4,
		WhiteEagle,
		Grenade,
		AK,
		Knife
	}

    public static class MainGameInfo

	{
		public static bool soundFlag = true;
		public static bool musicFlag = true;

		/// <summary>
		/// Each damage handler subtracts from this value. Below 50 it shows the blood overlay, and
		/// below 0 further damage is ignored.
		/// </summary>
		public static float health = 100f;
		public static float chHor_Speed = 0f;
		public static float chVer_Speed = 0f;
		public static float scrHor_Speed = 0f;
		public static float scrVer_Speed = 0f;
		public static float m4_vertAngle = 0f;
		public static float whiteEagle_vertAngle = 0f;
		public static float gameTime = 0f;
		public static float distanceToTarget = 0f;
		/// <summary>
		/// Per-weapon damage values; Reset restores all four before each mission.
		/// </summary>
		public static float m4_Health_Damage = 3f;
		public static float ak_Health_Damage = 2.5f;
		public static float white_Health_Damage = 10f;
		public static float grenade_Health_Damage = 100f;
		
		public static bool fireLaunchedFlag = false;
		public static bool pauseFlag = false; 
		public static bool aimFlag = false;
		public static bool shotPeriod = false;
		public static bool sitFlag = false;
		public static bool reloading = false;
		public static bool vehicleExplosionFlag = false;
		public static bool meleeAttackingFlag = false;
		public static bool animActionFlag = false;
		public static bool levelComplete = false;
		public static bool levelFail = false;
		public static bool switchWeapon = false;
		public static bool aimReady = false;		
		public static bool specialCam = false;
		public static bool autoAim = false;
		public static bool readyToShot = false;
		
		public static Vector2 crossHair_Pos = Vector2.zero;
		
		public static int bulletCounter  = 0;
		public static int grenadeCount  = 0;
		public static int currentBulletCount  = 0;
		public static int currentGrenadeCount  = 0;
		/// <summary>
		/// A value of -1 in the menu means no mission is chosen; otherwise it runs from 0 to 14,
		/// and the loading scene maps it to a scene.
		/// </summary>
		public static int currentMission = 0;
		public static int destroyedVehicleCount = 0;
		public static int maxLevelIndex = 0;
		
		public static Vector3 targetPos = Vector3.zero;
		public static Vector3 aimedPos = Vector3.zero;
		
		public static WeaponType currentWeaponType = WeaponType.M4;
	}	
}
