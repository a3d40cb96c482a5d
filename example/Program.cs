/*
 * Runs one named scenario of the game's scripts from the command line and returns what it printed.
 * Main checks the single argument against the parts table. Run resets the engine, sends Console
 * output into a buffer while the chosen part runs, and restores the real writer in a finally block
 * before handing back the text. Each part builds its objects through Scenes and feeds input by
 * setting fields, sending messages or calling static controls. It advances time with Engine.Step
 * and Engine.Run and records the state it sees through Say. Parts reach shared static state such
 * as GameMain.Instance, the Scenes fields and PlayerPrefs, so each part runs on its own after
 * Engine.Reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using TelroTro;
using UnityEngine;
using UnityEngine.Advertisements;
using ZallaDexLogin;

/// <summary>
/// Plays the host's part for one part of the project: builds its objects, sends the input, runs
/// frames and prints what the scripts did.
/// </summary>
public static class Program
{
	/// <summary>
	/// Maps each command-line name to its scenario. The keys also make up the usage text, so an
	/// entry added here is both runnable and listed.
	/// </summary>
	static Dictionary<string, Action> parts = new Dictionary<string, Action>
	{
		{ "zombie", Zombie }, { "police", Police }, { "maid", Maid }, { "hud", Hud }, { "gaze", Gaze },
		{ "keyboard", Keyboard }, { "shop", Shop }, { "result", Result }, { "rooms", Rooms },
		{ "breed", Breed }, { "altar", AltarPart }, { "log", Log },
		{ "drag", Drag }, { "ads", Ads }, { "quit", Quit }, { "autoload", Autoload }, { "button", Button }, { "door", Door },
	};

	public static int Main(string[] args)
	{
		// Exactly one argument is accepted and it must be a key. The dictionary uses the default
		// comparer, so matching is case-sensitive and "Zombie" prints the usage and returns 1.
		if (args.Length != 1 || !parts.ContainsKey(args[0]))
		{
			Console.WriteLine("usage: dotnet run --project example -- <" + string.Join("|", parts.Keys) + ">");
			return 1;
		}
		// Write rather than WriteLine, because each Say has already ended its own line.
		Console.Write(Run(args[0]));
		return 0;
	}

	/// <summary>Runs one part on a fresh engine and returns what it printed.</summary>
	public static string Run(string part)
	{
		TextWriter console = Console.Out;
		// Everything written to the Console from here until the finally block lands in this
		// buffer, Say included.
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Engine.Reset();
			// An exception from a part still reaches the caller, but only after the real console
			// is back, and the buffered text is then lost.
			parts[part]();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// The text goes through Console.WriteLine's composite formatting, so a literal brace in the
	/// format would need doubling.
	/// </summary>
	static void Say(string format, params object[] args) { Console.WriteLine(format, args); }

	/// <summary>
	/// Asks MasterAudio whether the named sound group is playing on the component's transform. The
	/// parts use it for the zombie breath and the room music.
	/// </summary>
	static bool Breathing(Component c, string group) { return MasterAudio.IsPlaying(c.transform, group); }

	static void Zombie()
	{
		Scenes.Shooter();
		// The player gets a PlayerBody so that enemy hits lower a readable hp.
		PlayerBody body = Scenes.main.player.AddComponent<PlayerBody>();
		// The player sits at the scene origin, so the zombie starts 12 m straight ahead along z.
		ZombieController z = Scenes.Enemy<ZombieController>(new Vector3(0, 0, 12));
		Engine.Step();
		Say("12 m away: {0}, breathing {1}, radar dots {2}", z.state, Breathing(z, "zombieBreath"), Scenes.hud.rotateCenter.transform.childCount);
		z.transform.position = new Vector3(0, 0, 8);
		Engine.Step();
		Engine.Step();
		Say("8 m away, behind it: {0}, turnLeft {1}, playing {2}", z.state, z.ani.GetBool("turnLeft"), z.ani.state);
		// The turn clip ends 30 degrees off the player, back in idle.
		z.transform.rotation = Quaternion.Euler(0, 150, 0);
		z.ani.Play("idle");
		// With yaw 150 the forward is about (0.5, 0, -0.87), while the player lies along (0, 0,
		// -1) from the zombie, which gives the 30 degrees.
		Engine.Step();
		Say("30 degrees off: move {0}, playing {1}, facing {2}", z.ani.GetBool("move"), z.ani.state, z.transform.forward);
		z.transform.position = new Vector3(0, 0, 1);
		Engine.Step();
		Say("1 m away: {0}, playing {1}, breathing {2}", z.state, z.ani.state, Breathing(z, "zombieBreath"));
		Engine.Step();
		// Both are sent by name, as animation events are, so the hit lands without the attack clip
		// playing.
		z.gameObject.SendMessage("doAttack");
		z.gameObject.SendMessage("attackFinish");
		Say("attack lands: player hp {0}, cooling down {1:F1} s", body.hp, z.coolingDown);
		// The 2.5 s is split so the state can be read once part way and once at the end.
		Engine.Run(1.5f);
		Say("1.5 s later: {0}", z.state);
		Engine.Run(1f);
		Say("cooled down: {0}", z.state);
		z.transform.position = new Vector3(0, 0, 6);
		GameObject wall = new GameObject("Wall");
		// A 4 by 4 by 0.5 m box at z 3 sits between the zombie at z 6 and the player at the
		// origin, across the straight line between them.
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.5f);
		wall.transform.position = new Vector3(0, 0, 3);
		Engine.Step();
		Say("wall between: {0}, breathing {1}", z.state, Breathing(z, "zombieBreath"));
		// At z 8 the wall clears the line for the hits, but it lies between the player and the
		// zombie's later place at z 10, which the knock-back print checks.
		wall.transform.position = new Vector3(0, 0, 8);
		z.onDamage(25);
		Say("light hit: hp {0}, playing {1}, knocked {2}", z.hitPoint, z.ani.state, z.knocked);
		z.onDamage(30);
		Say("heavy hit: hp {0}, playing {1}, damage count {2}", z.hitPoint, z.ani.state, z.dmgReceiving);
		z.transform.position = new Vector3(0, 0, 10);
		Engine.Step();
		Say("knocked behind a wall: back at {0}", z.transform.position);
		z.gameObject.SendMessage("knockBackFinish");
		z.onDamage(100);
		Engine.Step();
		// The kill count comes from the GameMain singleton that Shooter created. The radar child
		// count shows whether the dead zombie's dot is still listed.
		Say("killed: {0}, breathing {1}, kills {2}, radar dots {3}", z.state, Breathing(z, "zombieBreath"), GameMain.Instance.zombieKilled, Scenes.hud.rotateCenter.transform.childCount);
		z.transform.position = new Vector3(0, 0, 1);
		Engine.Step();
		Say("player walks up to the dead: {0}, playing {1}", z.state, z.ani.state);
	}

	static void Police()
	{
		Scenes.Shooter();
		// (6, 0, 6) is about 8.5 m from the origin and off the z axis, so the enemy has to turn to
		// face the player.
		PoliceController p = Scenes.Enemy<PoliceController>(new Vector3(6, 0, 6));
		Engine.Step();
		Engine.Step();
		// -position is the direction from the enemy to the player at the origin, so the angle is 0
		// when it faces the player exactly.
		Say("alert: {0}, {1:F0} degrees off the player, playing {2}", p.state, Vector3.Angle(p.transform.forward, -p.transform.position), p.ani.state);
		Engine.Run(3f);
		Say("3 s later: {0:F0} degrees off, {1:F1} m away", Vector3.Angle(p.transform.forward, -p.transform.position), p.transform.position.magnitude);
		// Normalizing keeps the bearing but sets the distance to 1 m.
		p.transform.position = p.transform.position.normalized;
		Engine.Step();
		// The attack is chosen between two clips, so either name counts.
		Say("1 m away: {0}, one of the two attacks: {1}", p.state, p.ani.state == "attack" || p.ani.state == "heavyAttack");
		// These are sent only so the sounds they start appear in MasterAudio.played in the last
		// print.
		foreach (string animationEvent in new[] { "soundBeforeAttack", "attackSound", "playFootStep" })
			p.gameObject.SendMessage(animationEvent);
		p.onDamage(25);
		p.onDamage(100);
		Say("killed: {0}, kills {1}, sounds {2}", p.state, GameMain.Instance.zombieKilled, string.Join(" ", MasterAudio.played));
	}

	static void Maid()
	{
		Scenes.Shooter();
		PlayerBody body = Scenes.main.player.AddComponent<PlayerBody>();
		// Scenes.Maid switches both hats and both weapons off before she wakes, so the first
		// counts show how many her own start-up turns on.
		MaidController m = Scenes.Maid(new Vector3(0, 0, 1));
		Engine.Step();
		Say("hats on {0}, weapons on {1}", m.hats.Count(h => h.activeSelf), m.weapons.Count(w => w.activeSelf));
		m.onDamage(60);
		Say("hit to hp {0}: playing {1}", m.hitPoint, m.ani.state);
		m.onDamage(30);
		Engine.Step();
		Say("hit while screaming: hp {0}, {1}", m.hitPoint, m.state);
		// A distinctive damage value makes this attack's effect easy to pick out in the printed
		// player hp.
		m.damage = 7;
		m.gameObject.SendMessage("endScream");
		Engine.Step();
		m.gameObject.SendMessage("doAttack");
		Say("angry attack: {0}, player hp {1}", m.state, body.hp);
		Engine.Step();
		m.gameObject.SendMessage("attackFinish");
		// The position is taken after attackFinish, so the 1 s run measures only the slide during
		// the cooldown.
		Vector3 from = m.transform.position;
		Engine.Run(1f);
		Say("cooling down: slid {0:F1} m, {1:F1} m from the player", Vector3.Distance(from, m.transform.position), m.transform.position.magnitude);
		// Setting the damaged part to Head before the killing hit selects the head-shot death.
		// That death is checked as broken head shown and normal head hidden.
		m.dmgPart = DamagePart.Head;
		m.onDamage(100);
		Say("head shot kill: {0}, head broken {1}, hats on {2}", m.state, m.BreakHead.activeSelf && !m.NormalHead.activeSelf, m.hats.Count(h => h.activeSelf));
	}

	static void Hud()
	{
		Scenes.Shooter();
		// The print calls this 5 m off, which matches the horizontal distance sqrt(3*3 + 4*4) = 5
		// with the height of 5 left out.
		Scenes.Enemy<ZombieController>(new Vector3(3, 5, 4));
		Scenes.Enemy<ZombieController>(new Vector3(20, 0, 0));
		Engine.Step();
		Transform radar = Scenes.hud.rotateCenter.transform;
		UITexture dot = radar.GetChild(0).GetComponent<UITexture>();
		// A green channel of 0 is how the print tells a red dot.
		Say("zombie 5 m off: dot shown {0} at {1}, red {2}", dot.gameObject.activeSelf, dot.transform.localPosition, dot.color.g == 0);
		Say("zombie 20 m off: dot shown {0}", radar.GetChild(1).gameObject.activeSelf);
		hudController.radarRotate(new Vector3(-1, 0, 1), new Vector3(1, 0, 0));
		Say("facing north-west: radar x axis {0}, move arrow shown {1}", radar.rotation * Vector3.right, Scenes.hud.direction.activeSelf);
		hudController.reload();
		Say("reloading: ammo '{0}', reload shown {1}", Scenes.hud.ammoLabel.text, Scenes.hud.reloadObj.activeSelf);
		hudController.updateAmmo("30/30");
		Say("reloaded: ammo {0}, reload shown {1}", Scenes.hud.ammoLabel.text, Scenes.hud.reloadObj.activeSelf);
		hudController.setHP(99.9f);
		hudController.updateHPBar(0.5f);
		Say("hp {0}, bar {1}", Scenes.hud.hpLabel.text, Scenes.hud.hpBar.fillAmount);
		// Shooter gave the HUD three weapon icons. FindIndex prints the active one, or -1 when
		// none is active.
		foreach (int gun in new[] { 1, 3, 7, 4 })
		{
			hudController.changeWeaponIcon(gun);
			Say("gun {0}: icon {1}", gun, Array.FindIndex(Scenes.hud.weaponIcons, i => i.activeSelf));
		}
		// The hint is closed right after it is shown, and the two runs read the alpha part way
		// through the fade and after it.
		hudController.showHint("Look at the door");
		hudController.closeHint();
		Engine.Run(0.5f);
		Say("hint '{0}' fading: alpha {1:F2}", Scenes.hud.hintLabel.text, Scenes.hud.hintLabel.color.a);
		Engine.Run(1f);
		Say("faded: alpha {0:F3}", Scenes.hud.hintLabel.color.a);
		hudController.changeCursorMode(cursorMode.Selection);
		hudController.setCursorPercent(0.4f);
		// cursors[1] is the Selection object, because CrossHairController keeps one cursor per
		// cursorMode in enum order: normal, Selection, CrossHair.
		Say("cursor {0}, selection cursor shown {1}, gaze fill {2}", hudController.getCursorMode(), Scenes.cross.cursors[1].activeSelf, Scenes.cross.progress.fillAmount);
		hudController.showResult();
		Say("result shown {0}", hudController.isResult());
		hudController.reset();
		Engine.Step();
		Say("after reset: result shown {0}, radar dots {1}", hudController.isResult(), radar.childCount);
	}

	static void Gaze()
	{
		Scenes.Shooter();
		// << binds tighter than |, so this is 1 | 8 = 9, with bits 0 and 3 set. By bit position
		// gun 3 is unlocked and gun 5 is not.
		P6Save.instance.gunUnlock = 1 | 1 << 3;
		Transform menu = Scenes.main.selectMenu.transform;
		selectableItem gun3 = Scenes.Selectable("Gun3", menu, SelectType.Weapon, 3);
		selectableItem gun5 = Scenes.Selectable("Gun5", menu, SelectType.Weapon, 5);
		selectableItem exit = Scenes.Selectable("Exit", menu, SelectType.Exit);
		selectableItem ui = Scenes.Selectable("Button", menu, SelectType.UI);
		int clicks = 0;
		// The counter shows whether releasing Fire1 over the UI item reaches its UIButton's
		// onClick.
		ui.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => clicks++));
		// The static P6ShopItem.selectedItem shows whether OnPress reached this child named "2".
		P6ShopItem pressed = Scenes.Child("2", ui.transform).AddComponent<P6ShopItem>();
		Engine.Step();
		// Scenes.Gaze calls gazed and steps 0.1 s per frame, so 1 s is ten frames. Its 1e-4 slack
		// keeps float rounding in the summed time from adding an eleventh frame.
		Scenes.Gaze(gun3, 1f);
		Say("gun 3 gazed 1 s: scale {0}, gaze fill {1:F1}, weapon {2}", gun3.transform.localScale.x, Scenes.cross.progress.fillAmount, GameMain.Instance.weapon);
		// This step has no gazed call, which is the look-away named in the next print.
		Engine.Step();
		Scenes.Gaze(gun3, 2.2f);
		Say("looked away, then 2 s: weapon {0}, icon {1}", GameMain.Instance.weapon, Array.FindIndex(Scenes.hud.weaponIcons, i => i.activeSelf));
		Scenes.Gaze(gun5, 2.2f);
		Say("locked gun 5 gazed 2 s: scale {0}, weapon {1}", gun5.transform.localScale.x, GameMain.Instance.weapon);
		Scenes.Gaze(gun3, 0.5f);
		Say("held gun 3 gazed: scale {0}", gun3.transform.localScale.x);
		// A single gazed call, then a Fire1 release before the next step, plays a tap on the item.
		ui.gazed(GameMain.Instance.weapon);
		Engine.ButtonUp("Fire1");
		Engine.Step();
		Say("UI item, Fire1 released: OnPress reached {0}, onClick ran {1}", P6ShopItem.selectedItem == pressed, clicks);
		Scenes.Gaze(exit, 2.2f);
		Say("exit gazed 2 s: menu shown {0}, cursor {1}", menu.gameObject.activeSelf, hudController.getCursorMode());
	}

	static void Keyboard()
	{
		Scenes.Shooter();
		GameObject board = Scenes.Root("Keyboard");
		VRInput input = board.AddComponent<VRInput>();
		// Key items show their own text on their label, and field items start with an empty label.
		Func<string, bool, selectableItem> item = (text, key) =>
		{
			selectableItem s = Scenes.Selectable(text, board.transform, SelectType.Input);
			s.isKeyboard = key;
			s.gameObject.AddComponent<UILabel>().text = key ? text : "";
			return s;
		};
		selectableItem first = item("Name", false), second = item("Mail", false), a = item("A", true), b = item("B", true), del = item("Del", true);
		// Only the two fields' labels are input targets. The keys' labels are never written to.
		input.inputs = new[] { first.GetComponent<UILabel>(), second.GetComponent<UILabel>() };
		board.SetActive(true);
		Engine.Step();
		// One press is a single gaze, then a Fire1 release and a step.
		Action<selectableItem> press = s =>
		{
			s.gazed(GameMain.Instance.weapon);
			Engine.ButtonUp("Fire1");
			Engine.Step();
		};
		press(a);
		press(b);
		Say("A, B: '{0}', first selected {1}", input.inputs[0].text, first.isSelected);
		press(second);
		press(a);
		Say("second field, A: '{0}' '{1}', first selected {2}, second selected {3}", input.inputs[0].text, input.inputs[1].text, first.isSelected, second.isSelected);
		press(del);
		press(del);
		Say("Del twice: '{0}'", input.inputs[1].text);
	}

	static void Shop()
	{
		// Root builds the mall inactive, so the items below exist before it wakes.
		P6Mall mall = Scenes.Root("Mall").AddComponent<P6Mall>();
		P6ShopItem[] items = new P6ShopItem[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Scenes.Child((i + 1).ToString(), mall.transform);
			go.AddComponent<UITexture>();
			items[i] = go.AddComponent<P6ShopItem>();
			// Costs come out as 100, 200 and 300 for the children named "1", "2" and "3".
			items[i].cost = 100 * (i + 1);
		}
		mall.gameObject.SetActive(true);
		Engine.Step();
		// Press and release are separate messages with a step after the release, so the mall's gun
		// is read after each.
		items[1].gameObject.SendMessage("OnPress", true);
		Say("pressed: mall gun {0}", mall.selectedGun);
		items[1].gameObject.SendMessage("OnPress", false);
		Engine.Step();
		Say("released '2': mall gun {0}, cost {1} {2}, shades {3}", mall.selectedGun, mall.selectedCost.amount, mall.selectedCost.currency,
			string.Join(" ", items.Select(s => s.GetComponent<UITexture>().color.r)));
	}

	static void Result()
	{
		Scenes.Shooter();
		// Win, kills and rooms are set before showResult so the screen has values to show.
		GameMain.Instance.isWin = true;
		GameMain.Instance.zombieKilled = 7;
		GameMain.Instance.roomPassed = 3;
		hudController.showResult();
		Say("{0}, kills {1}, cursor {2}", Scenes.result.winLabel.text, Scenes.result.zombieNums.text, hudController.getCursorMode());
		// Release is sent twice to show the stats, coins and kills after a repeated tap.
		Scenes.result.gameObject.SendMessage("OnPress", false);
		Scenes.result.gameObject.SendMessage("OnPress", false);
		Engine.Step();
		Say("server stats: {0}", string.Join(", ", GameServer.stats.Select(s => s.Key + " " + s.Value)));
		Say("coins saved {0}, cursor {1}, result shown {2}, kills {3}", PlayerPrefs.GetInt("P6coin"), hudController.getCursorMode(), hudController.isResult(), GameMain.Instance.zombieKilled);
	}

	static void Rooms()
	{
		Scenes.Shooter();
		// Two calls connect two rooms, read back as rooms[0] and rooms[1].
		GameMain.Instance.connectRoom();
		GameMain.Instance.connectRoom();
		MapComponent first = GameMain.Instance.rooms[0], second = GameMain.Instance.rooms[1];
		Engine.Step();
		Say("first room: exit {0} at {1}, material {2}, door places left {3}", first.exit.gameObject.name, first.exit.transform.position, first.exit.GetComponent<Renderer>().material.name, first.candidates.Count);
		Say("second room at {0}, exit at {1}, rooms passed {2}", second.transform.position, second.exit.transform.position, GameMain.Instance.roomPassed);
		Vector3 door = first.exit.transform.position, away = second.transform.position - door;
		// The prefab's door places are 5 m from its centre, so an entrance on the first exit puts
		// the second room's centre 5 m away. The dot product is positive when that centre lies
		// beyond the exit, away from the first room.
		Say("second room's entrance on the first exit, room facing away: {0}", Math.Abs(away.magnitude - 5) < 1e-3f && Vector3.Dot(away, door - first.transform.position) > 0);
		Say("way points {0}, event blocks {1}, bgm playing {2}, radar dots {3}", second.wayPoints.Count, second.events.Count, Breathing(second, "roomBgm"), Scenes.hud.rotateCenter.transform.childCount);
		Engine.Run(1.1f);
		// In the prefab the event blocks sit at z 1, -4 and 3, 2 m to the side of the centre.
		Say("event points, metres from the exit: {0}", string.Join(" ", second.eventPoints.Select(e => Vector3.Distance(e.transform.position, second.exit.transform.position).ToString("F1"))));
		UnityEngine.Object.Destroy(second.gameObject);
		Engine.Step();
		Say("second room destroyed: bgm playing {0}, radar dots {1}", Breathing(second, "roomBgm"), Scenes.hud.rotateCenter.transform.childCount);
	}

	static void Breed()
	{
		Scenes.Ranch();
		Scenes.Sheep("white", 1, 1);
		Sheep ram = Scenes.Sheep("golden", 1, 2);
		Sheep ewe = Scenes.Sheep("black", 0, 3);
		// Ids run from 1 to 4. The spotted sheep has status 2, while the others keep the default
		// 1.
		Scenes.Sheep("spotted", 0, 4, 2);
		BreedingRoom room = Scenes.breeding;
		OpenPanelButton.Open(room.gameObject);
		Say("{0} ({1}) and {2} ({3}): price {4}, ram switcher {5}, ewe switcher {6}", room.ramName.text, room.ramBreed.text, room.eweName.text, room.eweBreed.text, room.price.text, room.maleSwitcher.activeSelf, room.femaleSwitcher.activeSelf);
		room.ChangeRam();
		Say("next ram {0}: stars {1}, price {2}, {3}", room.ramBreed.text, room.ramStars.Count(s => s.enabled), room.price.text, room.duration.text);
		// StartBreed only asks. ConfirmationWindow clears its callback before running it, so Yes
		// starts the work once.
		room.StartBreed();
		Say("asked: {0}", Scenes.confirm.message.text);
		Scenes.confirm.Yes();
		Engine.Step();
		Say("started: coins {0}, ram status {1}, ewe status {2}, {3}", SaveData.instance.coin, ram.status, ewe.status, room.workshopStatus.text.Replace("\n", ""));
		room.Collect();
		Engine.Step();
		Say("collect before the end: {0}", room.workshopStatus.text.Replace("\n", ""));
		// 302 s is run to pass the 300 s named in the next print.
		Engine.Run(302f, 1f);
		Say("300 s later: {0}", room.workshopStatus.text);
		room.Collect();
		Engine.Step();
		// The lamb is taken as the last sheep in the save. Its breed is only classed as a parent's
		// or another.
		Sheep lamb = SaveData.instance.Sheeps.Last();
		Say("collected: ram status {0}, ewe status {1}, lamb {2} of {3} breed, observed {4}, breeds {5}, sheep saved {6}", ram.status, ewe.status, lamb.sheepID,
			lamb.breedName == "golden" || lamb.breedName == "black" ? "a parent's" : "another", room.observePanel.activeSelf, PlayerPrefs.GetInt("breedCount"), PlayerPrefs.GetInt("sheeps"));
		Say("floating text: {0}", Scenes.floating.text);
	}

	static void AltarPart()
	{
		Scenes.Ranch();
		Sheep young = Scenes.Sheep("white", 1, 1);
		// The golden ram has status 2 and the white one the default 1.
		Sheep old = Scenes.Sheep("golden", 1, 2, 2);
		Scenes.Sheep("black", 0, 3);
		Altar altar = Scenes.altar;
		OpenPanelButton.Open(altar.gameObject);
		Say("{0} ({1}), switcher {2}", altar.ramName.text, altar.ramBreed.text, altar.maleSwitcher.activeSelf);
		altar.ChangeRam();
		Say("next: {0} ({1}), stars {2}", altar.ramName.text, altar.ramBreed.text, altar.ramStars.Count(s => s.enabled));
		altar.Collect();
		Say("asked: {0}", Scenes.confirm.message.text);
		Scenes.confirm.Yes();
		Engine.Step();
		Say("sacrificed: status {0}, on the ranch {1}, listed now {2}, switcher {3}", old.status, old.gameObject.activeSelf, altar.ramName.text, altar.maleSwitcher.activeSelf);
		Engine.Step();
		Say("floating text: {0}", Scenes.floating.text);
		// With the server's pet table emptied, the next sacrifice is the one the print calls
		// refused.
		GameServer.Pets.Clear();
		altar.Collect();
		Scenes.confirm.Yes();
		Engine.Step();
		Say("server refuses: status {0}, on the ranch {1}", young.status, young.gameObject.activeSelf);
		young.status = 4;
		// Switching the altar off and on rebuilds its listing after the last ram is set to status
		// 4.
		altar.gameObject.SetActive(false);
		altar.gameObject.SetActive(true);
		Say("no ram left: shown {0}", altar.noRam.enabled);
	}

	static void Log()
	{
		GameLog.AddLog("log", "breed");
		GameLog.AddLog("log", "sacrifice");
		// Checks whether the stored value holds the entry text as written.
		Say("stored: plain text {0}", PlayerPrefs.GetString("log").Contains("breed"));
		Say("log: {0}", GameLog.GetLog("log"));
		// A raw string written over the log shows how AddLog and GetLog treat a value they did not
		// write.
		PlayerPrefs.SetString("log", "tampered");
		GameLog.AddLog("log", "fresh");
		Say("tampered, then added: {0}", GameLog.GetLog("log"));
		PlayerPrefs.SetString("log", "tampered");
		Say("tampered, read: {0}, kept {1}", GameLog.GetLog("log") ?? "null", PlayerPrefs.HasKey("log"));
		GameLog.AddLog("log", "again");
		GameLog.ClearLog("log");
		Say("cleared: {0}", GameLog.GetLog("log") ?? "null");
	}

	static void Drag()
	{
		Scenes.Board();
		Draggable rock = Scenes.Item("Rock", new Vector3(2, 0, 0), true);
		// The rock is non-stackable and the card is not. The card's listener counts how often it
		// is told it was dropped outside.
		Draggable card = Scenes.Item("Card", new Vector3(-2, 0, 1), false);
		int outside = 0;
		card.AddListener(() => outside++);
		Engine.Step();
		card.gameObject.SendMessage("OnPress", true);
		Say("picked up: layer {0}", card.sprites[0].sortingLayerName);
		// Scenes.Touch maps world units to 72 pixels from the screen centre, so x 2 becomes 144
		// pixels right of centre.
		Scenes.Touch(new Vector3(2, 0, 0));
		card.gameObject.SendMessage("OnDrag", new Vector2(1, 0));
		Engine.Run(1f);
		Say("dragged 1 s toward the rock: at {0}", card.transform.position);
		Engine.Run(3f);
		card.gameObject.SendMessage("OnPress", false);
		Say("dropped on the rock: layer {0}, at {1}", card.sprites[0].sortingLayerName, card.transform.position);
		card.gameObject.SendMessage("OnPress", true);
		// The board is 10 units tall around the origin and reaches only y 5, so y 9 is off it.
		Scenes.Touch(new Vector3(0, 9, 0));
		card.gameObject.SendMessage("OnDrag", new Vector2(0, 1));
		Engine.Run(10f);
		card.gameObject.SendMessage("OnPress", false);
		Say("dropped off the board: back at {0}, told {1}", card.transform.position, outside);
		// Two more steps check whether the outside listener fires again later.
		Engine.Step();
		Engine.Step();
		Say("next frames: told {0}", outside);
		card.InitLayer(3);
		Say("InitLayer(3): {0}", card.sprites[0].sortingLayerName);
		UnityEngine.Object.Destroy(rock.gameObject);
		Engine.Step();
		// With the rock destroyed, the card is dropped where the rock stood to show how it lands
		// with nothing under it.
		card.transform.position = new Vector3(2, 0, 1);
		card.gameObject.SendMessage("OnPress", false);
		Say("rock gone: dropped at {0}", card.transform.position);
	}

	static void Ads()
	{
		UM_AdManager ads = SA_Singleton<UM_AdManager>.Instance;
		AdsController.init();
		// init runs twice so the SDK init count shows what a repeat call does.
		AdsController.init();
		Say("init twice: SDK inits {0}, game id {1}", ads.inits, Advertisement.gameId);
		AdsController.prepareBanner();
		GoogleMobileAdBanner banner = ads.banners[ads.banners.Count];
		AdsController.showBanner();
		Say("shown before loading: on screen {0}", banner.IsOnScreen);
		// The banner is marked loaded by hand so the following shows can go through.
		banner.IsLoaded = true;
		AdsController.showBanner();
		AdsController.showBanner();
		Say("loaded, shown twice: on screen {0}, shows {1}", banner.IsOnScreen, banner.shows);
		AdsController.hideBanner();
		AdsController.hideBanner();
		Say("hidden twice: on screen {0}", banner.IsOnScreen);
		AdsController.refreshBanner();
		Say("refreshed: on screen {0}, shows {1}, refreshes {2}", banner.IsOnScreen, banner.shows, banner.refreshes);
		AdsController.showInterstitial();
		AdsController.showInterstitial();
		// Together with Step(1f) below this reaches 120 s, so the interstitial calls fall at 0, 0,
		// 119 and 120 s.
		Engine.Run(119f, 1f);
		AdsController.showInterstitial();
		Say("interstitials at 0, 0 and 119 s: {0} shown", ads.interstitials);
		Engine.Step(1f);
		AdsController.showInterstitial();
		Say("at 120 s: {0} shown", ads.interstitials);
		AdsController.showRewardedAd();
		Say("rewarded: zone {0}, gamer {1}", Advertisement.shown[0].Key, Advertisement.shown[0].Value.gamerSid);
	}

	static void Quit()
	{
		AndroidQuitDialog.SetActive(true);
		// The dialog is switched on twice before any Escape, and the count after the Escape shows
		// the result.
		AndroidQuitDialog.SetActive(true);
		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		AndroidDialog dialog = AndroidDialog.Open;
		Say("Escape: dialogs {0}, '{1}'", AndroidDialog.created, dialog.message);
		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		Say("Escape again while open: dialogs {0}", AndroidDialog.created);
		dialog.Answer(AndroidDialogResult.NO);
		Say("NO: quit {0}", Application.quitCalled);
		// A new scene load checks that Escape still opens the dialog afterwards.
		Engine.LoadScene();
		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		Say("new scene, Escape: dialogs {0}", AndroidDialog.created);
		AndroidDialog.Open.Answer(AndroidDialogResult.YES);
		Say("YES: quit {0}", Application.quitCalled);
		AndroidQuitDialog.SetActive(false);
		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		Say("switched off, Escape: dialogs {0}", AndroidDialog.created);
	}

	static void Autoload()
	{
		AutoLoadScene loader = new GameObject("Loader").AddComponent<AutoLoadScene>();
		loader.scene = 2;
		// The three runs read the state at 0.9, 1.1 and 1.7 s, on either side of delay 1 s and of
		// 1 + 0.5 = 1.5 s.
		loader.delay = 1;
		loader.delay2 = 0.5f;
		Engine.Run(0.9f);
		Say("0.9 s: scenes loaded {0}", Application.levelsLoaded.Count);
		Engine.Run(0.2f);
		// Unity overloads equality for objects, so loader != null is false once the component is
		// destroyed.
		Say("1.1 s: scene {0} loading, loader alive {1}", string.Join(",", Application.levelsLoaded), loader != null);
		Engine.Run(0.6f);
		Say("1.7 s: loader alive {0}", loader != null);
	}

	static void Button()
	{
		GameObject go = Scenes.Root("7");
		// The object is built inactive, so both components are in place when it is switched on.
		go.AddComponent<P6ShopItem>();
		go.AddComponent<DefaultButton>();
		go.SetActive(true);
		Say("enabled: shop item {0} selected", P6ShopItem.selectedItem.gameObject.name);
	}

	static void Door()
	{
		DoorStopper stopper = new GameObject("Door").AddComponent<DoorStopper>();
		stopper.gameObject.SendMessage("OnBecameVisible");
		Say("visible: stop {0}", stopper.stop);
		stopper.gameObject.SendMessage("OnBecameInvisible");
		Say("invisible: stop {0}", stopper.stop);
	}
}

/// <summary>The player's body in the example's scene: it takes the enemies' hits.</summary>
public class PlayerBody : MonoBehaviour
{
	/// <summary>
	/// hp starts at 100 and has no floor, so hits can take it below zero.
	/// </summary>
	public float hp = 100;

	/// <summary>
	/// It is private, so other scripts reach it only by name, for example through SendMessage on
	/// the player object.
	/// </summary>
	void onDamage(float damage)
	{
		hp -= damage;
	}
}
