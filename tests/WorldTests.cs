/*
 * Exercise scene objects directly: the animal's idle, chase, bite and death cycle, barrels and the
 * vehicle reacting to grenade hits, the second phase appearing after enough kills, and the
 * billboard component's stored references. Damage is sent with SendMessage, so these tests do not
 * depend on aiming or firing.
 */
using UnityEngine;
using Xunit;
using Info = GlobalInfo.MainGameInfo;

public class WorldTests
{
	[Fact]
	public void AnimalIdlesChasesBitesAndDiesLeavingItsGroup()
	{
		// While the briefing runs, the animal idles in place at z 15. After a tap it runs, and one
		// second later it is between z 11 and 12.
		Play.Mission(1, false);
		GameObject animal = Play.Object("Animal");
		Animation clip = animal.GetComponent<Animation>();
		Play.Do("wait 1");
		Assert.Equal("idleLookAround", clip.playing);
		Assert.Equal(15f, animal.transform.position.z);
		Play.Do("tap", "wait 1");
		Assert.Equal("run", clip.playing);
		Assert.InRange(animal.transform.position.z, 11f, 12f);
		// 3.5 seconds later it is biting and has taken the player down to 90.
		Play.Do("wait 3.5");
		Assert.Equal("standBite", clip.playing);
		Assert.Equal(90f, Info.health);
		// Five hits bring health to exactly 0, yet the death clip waits for a sixth hit. That hit
		// also turns off the collider and moves the Energy object to the scene root.
		for(int hit = 0; hit < 5; hit++)
		{
			animal.SendMessage("OnDamage", animal.transform.position, SendMessageOptions.DontRequireReceiver);
		}
		Assert.Equal(0f, animal.GetComponent<AnimalBehaviour>().health);
		Assert.NotEqual("death", clip.playing);
		animal.SendMessage("OnDamage", animal.transform.position, SendMessageOptions.DontRequireReceiver);
		Assert.Equal("death", clip.playing);
		Assert.False(animal.GetComponent<CapsuleCollider>().enabled);
		GameObject energy = Play.Object("Energy");
		Assert.True(energy.activeInHierarchy);
		Assert.Null(energy.transform.parent);
		Transform group = Play.Object("Mission2Enemies").transform;
		// The body stays in its group until about five seconds after death and is then destroyed.
		// Health staying at 90 shows it made no further bites.
		Play.Do("wait 4.9");
		Assert.Equal(1, group.childCount);
		Assert.Equal(90f, Info.health);
		Play.Do("wait 0.2");
		Assert.Equal(0, group.childCount);
		Assert.DoesNotContain(animal, Host.Objects);
	}

	[Fact]
	public void BarrelBurstsOnceAndBlastsEnemiesNearby()
	{
		Play.Mission(0);
		GameObject barrel = Play.Object("Barrel");
		Transform group = Play.Object("Mission1Enemies").transform;
		// A grenade hit bursts the barrel, bringing flame, one explosion and a detached Barrels
		// object. The blast also sets off the vehicle, so the group drops from six to four.
		barrel.SendMessage("OnGrenadeAttacked", SendMessageOptions.DontRequireReceiver);
		Assert.True(Play.Object("Flame").activeInHierarchy);
		Assert.Equal(1, Play.Count("Explosion(Clone)"));
		Assert.Null(Play.Object("Barrels").transform.parent);
		Assert.True(Play.Object("VehicleExplosion").activeInHierarchy);
		Assert.Equal(4, group.childCount);
		// Later hits with either argument type do not burst the barrel again, and the explosion is
		// gone after 3.1 seconds.
		barrel.SendMessage("OnDamage", barrel.transform.position, SendMessageOptions.DontRequireReceiver);
		barrel.SendMessage("OnDamage", 5f, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(1, Play.Count("Explosion(Clone)"));
		Play.Do("wait 3.1");
		Assert.Equal(0, Play.Count("Explosion(Clone)"));
	}

	[Fact]
	public void VehicleExplodesAndLeavesItsGroup()
	{
		Play.Mission(0);
		GameObject vehicle = Play.Object("MilitaryVehicle");
		// Hitting the vehicle alone removes one enemy, leaving five, and starts no barrel flame.
		vehicle.SendMessage("OnGrenadeAttacked", SendMessageOptions.DontRequireReceiver);
		Assert.True(Play.Object("VehicleExplosion").activeInHierarchy);
		Assert.Null(vehicle.transform.parent);
		Assert.Equal(5, Play.Object("Mission1Enemies").transform.childCount);
		Assert.False(Play.Object("Flame").activeInHierarchy);
	}

	[Fact]
	public void SecondPhaseComesAfterMoreThanThreeKills()
	{
		Play.Mission(0);
		GameObject phase = Play.Object("SecondPhase");
		// Three kills leave the second phase hidden, and a fourth shows it.
		Info.killedNumber = 3;
		Host.Step();
		Assert.False(phase.activeSelf);
		Info.killedNumber = 4;
		Host.Step();
		Assert.True(phase.activeSelf);
	}

	[Fact]
	public void BillboardScriptAttachesWithItsRendererAndTransform()
	{
		Play.Mission(0);
		GameObject billboard = Play.Object("Billboard");
		T4MBillBObjSC board = billboard.GetComponent<T4MBillBObjSC>();
		// The component holds its own object's Renderer and Transform, and it can be added to a
		// bare new object without error.
		Assert.Same(billboard.GetComponent<Renderer>(), board.Render);
		Assert.Same(billboard.transform, board.Transf);
		Assert.NotNull(new GameObject("Tree").AddComponent<T4MBillBObjSC>());
	}
}
