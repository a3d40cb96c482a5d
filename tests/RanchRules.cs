/*
 * Covers the ranch: the breeding room's refusals, price and confirm dialog, outcomes decided by
 * the game server, a room reopened mid-countdown, the altar's ram list, queued floating texts,
 * time and text lookups, and the string cipher. The constructor builds the ranch with two sheep
 * held as ram and ewe. The helpers share the one floating label: Floating reads it and then lets
 * it run out, while Breed walks the open, start and confirm path that several tests build on.
 */
using System;
using GameSecurity;
using TextLocalization;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

public class RanchRules : SceneTest
{
	Sheep ram, ewe;
	BreedingRoom room = Scenes.breeding;

	public RanchRules()
	{
		Scenes.Ranch();
		// Assigned again because the field initializer runs before the base constructor resets the
		// engine and before Scenes.Ranch, so its value predates this scene.
		room = Scenes.breeding;
		ram = Scenes.Sheep("white", 1, 1);
		ewe = Scenes.Sheep("black", 0, 2);
	}

	static string Floating()
	{
		// The text is read one second in, then seven more seconds pass so a following call reads
		// the next message instead of this one.
		Engine.Run(1f);
		string text = Scenes.floating.text;
		Engine.Run(7f);
		return text;
	}

	void Breed()
	{
		OpenPanelButton.Open(room.gameObject);
		room.StartBreed();
		Scenes.confirm.Yes();
		Engine.Step();
	}

	[Fact]
	public void BreedingIsRefusedForAFullRanchThenShortCoinsThenTheCurse()
	{
		// With the ram and ewe this makes 20 sheep; RemoveRange(2, 18) later removes exactly these
		// 18 and keeps the pair at indices 0 and 1.
		for (int i = 0; i < 18; i++)
			Scenes.Sheep("white", 0, 10 + i);
		SaveData.instance.coin = 0;
		SaveData.instance.curse = 1;
		// All three blockers hold at once, so clearing them one by one shows the order of checks:
		// full ranch, then coins, then curse, and only then the confirm dialog.
		OpenPanelButton.Open(room.gameObject);
		room.StartBreed();
		Assert.Equal("The ranch is full.", Floating());
		SaveData.instance.Sheeps.RemoveRange(2, 18);
		room.StartBreed();
		Assert.Equal("You cannot afford it.", Floating());
		SaveData.instance.coin = 300;
		room.StartBreed();
		Assert.Equal("The curse keeps the sheep from breeding.", Floating());
		SaveData.instance.curse = 0;
		room.StartBreed();
		Assert.True(Scenes.confirm.gameObject.activeSelf);
	}

	[Fact]
	public void PriceNeedsBothSheep()
	{
		ewe.status = 2;
		OpenPanelButton.Open(room.gameObject);
		Assert.Equal("--", room.price.text);
		Assert.True(room.noEwe.enabled);
		room.StartBreed();
		Assert.False(Scenes.confirm.gameObject.activeSelf);
	}

	[Fact]
	public void AnsweringNoStartsNothing()
	{
		OpenPanelButton.Open(room.gameObject);
		room.StartBreed();
		Scenes.confirm.No();
		// Yes right after No finds no pending question, so coins stay at 1000 and the ram at
		// status 1.
		Scenes.confirm.Yes();
		Engine.Step();
		Assert.Equal(1000, SaveData.instance.coin);
		Assert.Equal(1, ram.status);
	}

	[Fact]
	public void ABusyBuildingChargesNothing()
	{
		OpenPanelButton.Open(room.gameObject);
		GameServer.breedQuery(new BuildQuery(BuildAction.task, 1, "9", 9), (error, message) => { });
		Engine.Step();
		room.StartBreed();
		Scenes.confirm.Yes();
		Engine.Step();
		Assert.Equal(1000, SaveData.instance.coin);
		Assert.Equal(1, ewe.status);
	}

	[Fact]
	public void AFailedBreedBringsTheParentsBack()
	{
		Breed();
		GameServer.Pets.Clear();
		Engine.Run(303f, 1f);
		room.Collect();
		Engine.Step();
		Assert.Equal(1, ram.status);
		Assert.Equal(1, ewe.status);
		Assert.Equal(2, SaveData.instance.Sheeps.Count);
		Assert.True(room.breedButtons.activeSelf);
		Assert.Equal("Breeding failed.", Floating());
	}

	[Fact]
	public void AReopenedBuildingShowsItsOwnPairAndCountdown()
	{
		Scenes.Sheep("golden", 1, 3);
		OpenPanelButton.Open(room.gameObject);
		room.ChangeRam();
		Breed();
		room.gameObject.SetActive(false);
		// Hidden for 100 s of the 5 min breed, the room reopens with about 200 s left, near
		// 00:03:20, so only '00:03:' is checked.
		Engine.Run(100f, 1f);
		OpenPanelButton.Open(room.gameObject);
		Assert.Equal("[000000]Golden Sheep", room.ramName.text);
		Assert.True(room.collectButton.activeSelf);
		Assert.False(room.breedButtons.activeSelf);
		Assert.Contains("00:03:", room.workshopStatus.text);
	}

	[Fact]
	public void AltarCyclesBackToTheFirstRam()
	{
		Scenes.Sheep("golden", 1, 3);
		OpenPanelButton.Open(Scenes.altar.gameObject);
		Scenes.altar.ChangeRam();
		Scenes.altar.ChangeRam();
		Assert.Equal("[000000]White Sheep", Scenes.altar.ramName.text);
	}

	[Fact]
	public void FloatingTextsPlayInTurnAndTween()
	{
		TextEffect.PlayOnQueueAndForget("one", 50, new Vector3(100, 100), new TextEffectPackage(new TextColorTween(new Color(1, 1, 1, 0), Color.white, 2),
			new TextScaleTween(0, 1, 2), new TextPositionTween(new Vector3(0, 50), Vector3.zero, 2)), 1, new TextEffectPackage(new TextColorTween(Color.white, Color.red, 1)));
		TextEffect.PlayOnQueueAndForget("two", 40, Vector3.zero, new TextEffectPackage(), 1, new TextEffectPackage());
		// After 1 s of the 2 s tweens: alpha 0.5, scale 0.5, and y at 100 plus half of the 50
		// offset, so 125.
		Engine.Run(1f, 0.5f);
		Assert.Equal("one", Scenes.floating.text);
		Assert.Equal(0.5f, Scenes.floating.color.a, 3);
		Assert.Equal(0.5f, Scenes.floating.transform.localScale.x, 3);
		Assert.Equal(125f, Scenes.floating.transform.position.y, 3);
		// At 4 s the white-to-red tween has brought green to 0, and half a second later the queued
		// 'two' replaces 'one' at its own size of 40.
		Engine.Run(3f, 0.5f);
		Assert.Equal(0f, Scenes.floating.color.g, 3);
		Engine.Step(0.5f);
		Assert.Equal("two", Scenes.floating.text);
		Assert.Equal(40, Scenes.floating.fontSize);
	}

	[Fact]
	public void LanguageFormatsTimesAndShowsAMissingKeyAsItself()
	{
		// 3725 s is 1 h, 2 min and 5 s, and 300 s is 5 min.
		Assert.Equal("01:02:05", Language.timer(3725));
		Assert.Equal("5 min", Language.duration(300));
		Assert.Equal("noSuchKey", Language.text("noSuchKey"));
	}

	[Fact]
	public void CipherRejectsTextItDidNotMake()
	{
		// The same input encrypts differently each time, and a Base64 string the cipher did not
		// produce must end in an exception.
		Assert.NotEqual(StringCipher.Encrypt("log"), StringCipher.Encrypt("log"));
		Assert.ThrowsAny<Exception>(() => StringCipher.Decrypt(Convert.ToBase64String(new byte[40])));
	}
}
