/*
 * Runs each part of the example program by name through Program.Run and checks that every expected
 * fragment appears somewhere in what it prints. Alongside sits SceneTest, the base of the other
 * test classes, which resets the engine in its constructor. xUnit creates a new test-class
 * instance for each test, so that reset runs before every test and none sees objects or time left
 * by another.
 */
using UnityEngine;
using Xunit;

// The engine stand-in is one shared scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh scene for every test.</summary>
public abstract class SceneTest
{
	/// <summary>
	/// Base constructors run before a derived constructor body, so the reset comes before any
	/// derived class builds its own scene in its constructor.
	/// </summary>
	protected SceneTest() { Engine.Reset(); }
}

/// <summary>Each job, run as the example's part of that name.</summary>
public class JobTests
{
	/// <summary>
	/// Each row names a part first, and the remaining strings fill the params array of expected
	/// fragments. xUnit reports each row as a separate case, and a row fails at its first missing
	/// fragment. Fragments are searched for one by one in the whole output, so their order is not
	/// checked. A fragment may end in a newline, as ' 1.0\n' in the rooms row does, which ties it
	/// to the end of an output line.
	/// </summary>
	[Theory]
	[InlineData("zombie", "12 m away: Idle, breathing True, radar dots 1", "8 m away, behind it: Alert, turnLeft True, playing turn_left",
		"30 degrees off: move True, playing move, facing (0.00, 0.00, -1.00)", "1 m away: Attack, playing attack, breathing False",
		"attack lands: player hp 90, cooling down 2.0 s", "1.5 s later: Idle", "cooled down: Attack", "wall between: Idle, breathing True",
		"light hit: hp 75, playing lightDamage, knocked True", "heavy hit: hp 45, playing heavyDamage, damage count 0",
		"knocked behind a wall: back at (0.00, 0.00, 6.00)", "killed: Dead, breathing False, kills 1, radar dots 0", "player walks up to the dead: Dead, playing die")]
	[InlineData("police", "alert: Alert, 124 degrees off the player, playing move", "3 s later: 1 degrees off", "1 m away: Attack, one of the two attacks: True",
		"killed: Dead, kills 1, sounds Burp1 swing footStep2 Burp2 Burp3")]
	[InlineData("maid", "hats on 1, weapons on 1", "hit to hp 40: playing scream", "hit while screaming: hp 40", "angry attack: Attack, player hp 90", "cooling down: slid 1.1 m",
		"head shot kill: Dead, head broken True, hats on 0")]
	[InlineData("hud", "zombie 5 m off: dot shown True at (8.44, 11.25, 0.00), red True", "zombie 20 m off: dot shown False",
		"facing north-west: radar x axis (0.71, -0.71, 0.00), move arrow shown True", "reloading: ammo '', reload shown True",
		"reloaded: ammo 30/30, reload shown False", "hp 99, bar 0.5", "gun 3: icon 1", "gun 7: icon 2", "gun 4: icon 0",
		"fading: alpha 0.50", "faded: alpha 0.004", "cursor Selection, selection cursor shown True, gaze fill 0.4", "result shown True",
		"after reset: result shown False, radar dots 0")]
	[InlineData("gaze", "gun 3 gazed 1 s: scale 1.35, gaze fill 0.5, weapon 0", "looked away, then 2 s: weapon 3, icon 1",
		"locked gun 5 gazed 2 s: scale 1, weapon 3", "held gun 3 gazed: scale 1", "UI item, Fire1 released: OnPress reached True, onClick ran 1",
		"exit gazed 2 s: menu shown False, cursor CrossHair")]
	[InlineData("keyboard", "A, B: 'AB', first selected True", "second field, A: 'AB' 'A', first selected False, second selected True", "Del twice: ''")]
	[InlineData("shop", "pressed: mall gun -1", "released '2': mall gun 2, cost 200 coin, shades 0.2 1 0.2")]
	[InlineData("result", "WIN, kills 7, cursor Selection", "server stats: roomPassed 3, zombieKilled 7, coin 700",
		"coins saved 700, cursor CrossHair, result shown False, kills 0")]
	[InlineData("rooms", "first room: exit Door(Clone) at", "material brick, door places left 1", "rooms passed 1", "second room's entrance on the first exit, room facing away: True",
		"way points 1, event blocks 3, bgm playing True, radar dots 2", " 1.0\n", "second room destroyed: bgm playing False, radar dots 1")]
	[InlineData("breed", "[000000]White Sheep (White Sheep) and [000000]Black Sheep (Black Sheep): price 300, ram switcher True, ewe switcher False",
		"next ram Golden Sheep: stars 5, price 700, 5 min", "asked: Breed these two sheep?", "started: coins 300, ram status 101, ewe status 101, Time left: 00:05:00",
		"collect before the end: Time left: 00:05:00", "300 s later: Breeding complete!",
		"collected: ram status 1, ewe status 1, lamb 1000 of a parent's breed, observed True, breeds 1, sheep saved 5", "floating text: A lamb is born!")]
	[InlineData("altar", "[000000]White Sheep (White Sheep), switcher True", "next: [000000]Golden Sheep (Old Golden Sheep), stars 5",
		"asked: Sacrifice this ram at the altar?", "sacrificed: status 4, on the ranch False, listed now [000000]White Sheep, switcher False",
		"floating text: You got a bale of wool!", "server refuses: status 1, on the ranch True", "no ram left: shown True")]
	[InlineData("log", "stored: plain text False", "log: breed|sacrifice", "tampered, then added: fresh", "tampered, read: null, kept False", "cleared: null")]
	[InlineData("drag", "picked up: layer Top", "dragged 1 s toward the rock: at (-1.00, 0.00, 1.00)", "dropped on the rock: layer s1, at (1.00, 0.00, 1.00)",
		"dropped off the board: back at (0.00, 2.00, 1.00), told 0", "next frames: told 1", "InitLayer(3): s3", "rock gone: dropped at (2.00, 0.00, 1.00)")]
	[InlineData("ads", "init twice: SDK inits 1", "shown before loading: on screen False", "loaded, shown twice: on screen True, shows 1",
		"hidden twice: on screen False", "refreshed: on screen True, shows 2, refreshes 1", "interstitials at 0, 0 and 119 s: 1 shown", "at 120 s: 2 shown",
		"rewarded: zone rewardedVideoZone, gamer P6.000000000000000")]
	[InlineData("quit", "Escape: dialogs 1, 'Are you sure you want to quit?'", "Escape again while open: dialogs 1", "NO: quit False",
		"new scene, Escape: dialogs 2", "YES: quit True", "switched off, Escape: dialogs 2")]
	[InlineData("autoload", "0.9 s: scenes loaded 0", "1.1 s: scene 2 loading, loader alive True", "1.7 s: loader alive False")]
	[InlineData("button", "enabled: shop item 7 selected")]
	[InlineData("door", "visible: stop True", "invisible: stop False")]
	public void PartDoesItsJob(string part, params string[] expected)
	{
		// Removing every \r turns \r\n line endings into \n, so a fragment ending in \n matches
		// whichever line endings the output uses.
		string output = Program.Run(part).Replace("\r", "");
		// A string Contains check is a substring test, so a fragment such as 'first room: exit
		// Door(Clone) at' can leave out the rest of its output line.
		foreach (string line in expected)
			Assert.Contains(line, output);
	}
}
