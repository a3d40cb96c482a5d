/*
 * Tests shooter-scene rules: enemy reuse, attack reach, knockback, line of sight, the maid's
 * scream and head, the radar, gaze selection, results without the server, shop lighting and a
 * room's event order. Each test starts on the shooter scene the constructor loads. Wall adds a 4
 * by 4 by 0.5 box collider at a point, to stand between the player and an enemy.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

public class ShooterRules : SceneTest
{
	public ShooterRules() { Scenes.Shooter(); }

	static void Wall(Vector3 at)
	{
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.5f);
		wall.transform.position = at;
	}

	[Fact]
	public void ReusedEnemyComesBackWhole()
	{
		ZombieController z = Scenes.Enemy<ZombieController>(new Vector3(0, 0, 5));
		Engine.Step();
		// 200 damage kills; turning the object off and on must restore full hit points and life,
		// and leave one radar dot rather than adding a second.
		z.onDamage(200);
		z.gameObject.SetActive(false);
		z.gameObject.SetActive(true);
		Engine.Step();
		Assert.Equal(z.maxHitPoint, z.hitPoint);
		Assert.NotEqual(enemyState.Dead, z.state);
		Assert.Equal(1, Scenes.hud.rotateCenter.transform.childCount);
	}

	[Fact]
	public void AttackOutOfRangeMisses()
	{
		PlayerBody body = Scenes.main.player.AddComponent<PlayerBody>();
		ZombieController z = Scenes.Enemy<ZombieController>(new Vector3(0, 0, 3));
		Engine.Step();
		// At 3 m the zombie is out of reach, so the player's hp stays at 100.
		z.doAttack();
		Assert.Equal(100, body.hp);
	}

	[Fact]
	public void LightHitKnocksOnceUntilTheDamageDrains()
	{
		ZombieController z = Scenes.Enemy<ZombieController>(new Vector3(0, 0, 5));
		Engine.Step();
		z.onDamage(25);
		// The light hit of 25 starts a knock. Replaying idle shows that a further 5 does not knock
		// again until 2 s have passed, after which 15 does.
		z.ani.Play("idle");
		z.onDamage(5);
		Assert.Equal("idle", z.ani.state);
		Engine.Run(2f);
		z.ani.Play("idle");
		z.onDamage(15);
		Assert.Equal("lightDamage", z.ani.state);
	}

	[Fact]
	public void PoliceBehindAWallGoesIdle()
	{
		PoliceController p = Scenes.Enemy<PoliceController>(new Vector3(0, 0, 6));
		Engine.Step();
		Engine.Step();
		Assert.Equal(enemyState.Alert, p.state);
		// The wall at z 3 sits between the player and the police at z 6.
		Wall(new Vector3(0, 0, 3));
		Engine.Step();
		Assert.Equal(enemyState.Idle, p.state);
		Assert.True(p.ani.GetBool("idle"));
	}

	[Fact]
	public void MaidScreamsAtHalfHealthAndIsThenNotKnocked()
	{
		MaidController m = Scenes.Maid(new Vector3(0, 0, 5));
		Engine.Step();
		// From 100 hp, 45 leaves 55, above half, and 5 more reach 50 and start the scream. After
		// it ends, 25 still lands, leaving 25, but no longer knocks.
		m.onDamage(45);
		Assert.NotEqual("scream", m.ani.state);
		m.onDamage(5);
		Assert.Equal("scream", m.ani.state);
		m.endScream();
		m.ani.Play("idle");
		m.onDamage(25);
		Assert.Equal("idle", m.ani.state);
		Assert.Equal(25, m.hitPoint);
	}

	[Fact]
	public void HeadBreaksOnlyWhenTheKillingHitIsToTheHead()
	{
		MaidController m = Scenes.Maid(new Vector3(0, 0, 5));
		Engine.Step();
		m.dmgPart = DamagePart.Head;
		m.onDamage(10);
		m.onDamage(200);
		Assert.Equal(enemyState.Dead, m.state);
		Assert.True(m.NormalHead.activeSelf);
	}

	[Fact]
	public void RadarKeepsOneDotAnEnemyAndHidesTheArrowAtRest()
	{
		ZombieController z = Scenes.Enemy<ZombieController>(new Vector3(0, 0, 5));
		hudController.radarRegister(z.transform);
		Assert.Equal(1, Scenes.hud.rotateCenter.transform.childCount);
		hudController.radarRotate(Vector3.forward, Vector3.right);
		hudController.radarRotate(Vector3.forward, Vector3.zero);
		Assert.False(Scenes.hud.direction.activeSelf);
	}

	[Fact]
	public void BrokenGazeStartsOver()
	{
		// Value 9, with bits 0 and 3 set, for guns 0 and 3.
		P6Save.instance.gunUnlock = 1 | 1 << 3;
		selectableItem gun = Scenes.Selectable("Gun3", Scenes.main.selectMenu.transform, SelectType.Weapon, 3);
		Engine.Step();
		// The gaze lasts 1.5 s, breaks for one step, then lasts 1 s. Carried over, it would pass
		// the 2 s needed, but starting over keeps weapon 0.
		Scenes.Gaze(gun, 1.5f);
		Engine.Step();
		Scenes.Gaze(gun, 1f);
		Assert.Equal(0, GameMain.Instance.weapon);
	}

	[Fact]
	public void GunZeroIsGazedWhileHeld()
	{
		selectableItem gun = Scenes.Selectable("Gun0", Scenes.main.selectMenu.transform, SelectType.Weapon, 0);
		Engine.Step();
		gun.gazed(0);
		Assert.Equal(1.35f, gun.transform.localScale.x);
	}

	[Fact]
	public void ResultsGoOnWithoutTheServerAfter30Seconds()
	{
		// Offline with 2 kills the result is LOSE; it stays open at 29 s, closes by 31 s and saves
		// 200 coins, 100 per kill.
		GameServer.offline = true;
		GameMain.Instance.zombieKilled = 2;
		hudController.showResult();
		Assert.Equal("LOSE", Scenes.result.winLabel.text);
		Scenes.result.gameObject.SendMessage("OnPress", false);
		Engine.Run(29f, 1f);
		Assert.True(hudController.isResult());
		Engine.Run(2f, 1f);
		Assert.False(hudController.isResult());
		Assert.Equal(200, PlayerPrefs.GetInt("P6coin"));
	}

	[Fact]
	public void ShopItemsAreAllLitWithNothingSelected()
	{
		GameObject go = new GameObject("1");
		UITexture texture = go.AddComponent<UITexture>();
		texture.color = Color.red;
		go.AddComponent<P6ShopItem>();
		// With no item selected, each item is fully lit, so the red texture's green channel rises
		// to 1.
		P6ShopItem.selectedItem = null;
		Engine.Step();
		Assert.Equal(1, texture.color.g);
	}

	[Fact]
	public void GoalRoomOrdersItsEventsWithNoPointPastTheExit()
	{
		MapComponent room = (UnityEngine.Object.Instantiate(GameMain.Instance.roomObj) as GameObject).GetComponent<MapComponent>();
		room.init(true, true);
		Engine.Run(1.1f);
		// Distances from each event point to the exit must fall from first to last, with one point
		// per event, so the order runs toward the exit.
		float[] distances = room.eventPoints.Select(e => Vector3.Distance(e.transform.position, room.exit.transform.position)).ToArray();
		Assert.Equal(room.events.Count, distances.Length);
		Assert.Equal(distances.OrderByDescending(d => d), distances);
	}
}
