/*
 * Checks the gun levels and the grenade as Program.Build and Program.Grenade set them up,
 * advancing time with Host.Run and calling the scripts' message methods directly. Receiver plays a
 * character and counts the OnGrenadeAttacked messages it gets. Count counts the copies that
 * Instantiate named after a prefab. MainGameInfo is shared, so a flag set in one part of a test
 * still holds in the next.
 */
using System.Linq;
using UnityEngine;
using GlobalInfo;
using Xunit;

public class MissionTests : GameTest
{
	/// <summary>
	/// SendMessage reaches this private method because Host looks methods up with NonPublic as well
	/// as Public.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public int hits;

		void OnGrenadeAttacked()
		{
			hits++;
		}
	}

	Receiver Character(string tag, float z)
	{
		GameObject go = new GameObject(tag);
		go.tag = tag;
		go.transform.position = new Vector3(0, 0, z);
		go.AddComponent<Collider>();
		return go.AddComponent<Receiver>();
	}

	int Count(string name) => Host.objects.Count(go => go.name == name + "(Clone)");

	[Fact]
	public void GrenadeExplodesAndWarnsTheCharactersNearby()
	{
		MainGameInfo.fireLaunchedFlag = false;
		// The blast is at z 5. The near pair stand 4 and 9 away, tagged AIPlayer and MainPlayer;
		// the spared pair are an AIPlayer 12 away and an untagged object at the blast point
		// itself, so both distance and tag must decide.
		Receiver[] near = { Character("AIPlayer", 9), Character("MainPlayer", -4) };
		Receiver[] spared = { Character("AIPlayer", 17), Character("Untagged", 5) };
		Program.Grenade(new Vector3(0, 0, 5));
		Assert.Equal(new Vector3(0, 0, 5), Host.objects.Single(go => go.name == "Explosion(Clone)").transform.position);
		Assert.All(near, r => Assert.Equal(1, r.hits));
		Assert.All(spared, r => Assert.Equal(0, r.hits));
		Assert.True(MainGameInfo.fireLaunchedFlag);
		Assert.DoesNotContain(Host.objects, go => go.name == "Grenade");
	}

	[Fact]
	public void GunshipFliesItsWaypointsInALoop()
	{
		GunshipBehaviour ship = (GunshipBehaviour)Program.Build(4);
		Host.Run(0.5f);
		// The first waypoint is at z 50, so after 0.5 s the ship must have moved toward it from z
		// 0.
		Assert.True(ship.transform.position.z > 4);
		// At speed 0 the ship stays where it is put, one unit short of each waypoint, while 20 s
		// of 0.1 s frames let it turn. The dot product of its forward with the unit direction to
		// the next waypoint must exceed 0.95, about 18 degrees off at most.
		ship.spd = 0;
		for(int i = 0; i < 3; i++)
		{
			Vector3 at = ship.waypoints[i].position + new Vector3(0, 0, -1);
			Vector3 next = ship.waypoints[(i + 1) % 3].position;
			ship.transform.position = at;
			Host.Run(20, 0.1f);
			Vector3 way = (next - at) * (1 / Vector3.Distance(next, at));
			Vector3 forward = ship.transform.forward;
			Assert.True(forward.x * way.x + forward.y * way.y + forward.z * way.z > 0.95f);
		}
	}

	[Fact]
	public void GunsFireCartridgesAndSwitchTheirAnimation()
	{
		GunshipBehaviour ship = (GunshipBehaviour)Program.Build(4);
		ship.OnCharacterShotPressed();
		Assert.True(ship.body.GetComponent<Animation>().enabled);
		MainGameInfo.shotPeriod = true;
		Host.Run(1);
		// One second of held fire gives four or five cartridges, and after release no more appear.
		Assert.InRange(Count("Cartridge"), 4, 5);
		MainGameInfo.shotPeriod = false;
		ship.OnCharacterShotReleased();
		Assert.False(ship.body.GetComponent<Animation>().enabled);
		Host.Run(1);
		Assert.InRange(Count("Cartridge"), 4, 5);

		Host.Clear();
		Level3PlayerBehaviour gun = (Level3PlayerBehaviour)Program.Build(3);
		// A tenth of a second first, so that Start has run before the press.
		Host.Run(0.1f);
		gun.OnCharacterShotPressed();
		Assert.True(gun.GetComponent<Animator>().enabled);
		MainGameInfo.shotPeriod = true;
		Host.Run(1);
		Assert.InRange(Count("Cartridge"), 4, 5);
		gun.OnCharacterShotReleased();
		Assert.False(gun.GetComponent<Animator>().enabled);

		Host.Clear();
		// shotPeriod is still true from the level 3 part, so the gatling fires with no press. Each
		// shot drops one shell along with each cartridge.
		Program.Build(5);
		Host.Run(1);
		Assert.InRange(Count("Shell"), 4, 5);
		Assert.Equal(Count("Cartridge"), Count("Shell"));
	}

	[Fact]
	public void DamageShowsHitEffectsAndBlood()
	{
		GunshipBehaviour ship = (GunshipBehaviour)Program.Build(4);
		ship.OnDamage(30);
		Host.Run(0.1f);
		// 30 from 100 leaves 70. The first hit shows one splat and the noise but not the main
		// blood; those fade within 3 s, and the main blood appears on the second hit. While paused
		// a hit changes nothing, so health stays at 40.
		Assert.Equal(70, MainGameInfo.health);
		Assert.Single(ship.hdBloodSplat, s => s.activeSelf);
		Assert.True(ship.noiseSplat.activeSelf);
		Assert.False(ship.mainBlood.activeSelf);
		Host.Run(3);
		Assert.DoesNotContain(ship.hdBloodSplat, s => s.activeSelf);
		Assert.False(ship.noiseSplat.activeSelf);
		ship.OnDamage(30);
		Assert.True(ship.mainBlood.activeSelf);
		MainGameInfo.pauseFlag = true;
		ship.OnDamage(30);
		Assert.Equal(40, MainGameInfo.health);

		Host.Clear();
		MainGameInfo.health = 100;
		MainGameInfo.pauseFlag = false;
		Level5GattlingBehaviour gatling = (Level5GattlingBehaviour)Program.Build(5);
		gatling.OnDamage(30);
		// The gatling shows its impact panel only from the second hit on.
		Assert.False(gatling.bulletImpactPanel.activeSelf);
		gatling.OnDamage(30);
		Assert.True(gatling.bulletImpactPanel.activeSelf && gatling.mainBlood.activeSelf);
	}

	[Fact]
	public void Level3GunShakesTheCameraAndExplodesAtZeroHealth()
	{
		Level3PlayerBehaviour gun = (Level3PlayerBehaviour)Program.Build(3);
		Transform camera = Camera.main.transform;
		Vector3 home = camera.position;
		Host.Run(0.1f);
		// During mission 11 a hit leaves the camera still. In mission 0 a hit shakes it, and the
		// camera is back home a second later.
		MainGameInfo.currentMission = 11;
		gun.OnDamage(10);
		Host.Run(0.1f);
		Assert.Equal(home, camera.position);
		Host.Run(3);

		MainGameInfo.currentMission = 0;
		gun.OnDamage(10);
		Host.Run(0.1f);
		Assert.NotEqual(home, camera.position);
		Host.Run(1);
		Assert.Equal(home, camera.position);
		Assert.False(gun.explosion.activeSelf);

		// Health went from 100 to 90 to 80, so a hit of 80 brings it to zero, which shows the
		// explosion and flame and adds a Rigidbody.
		gun.OnDamage(80);
		Assert.True(gun.explosion.activeSelf && gun.flame.activeSelf);
		Assert.NotNull(gun.GetComponent<Rigidbody>());
	}
}
