/*
 * Checks drag-and-drop rules on a board holding a rock and a card, then listener removal and the
 * scene auto-loader. Each test starts from the board the constructor builds after the base class
 * resets the engine, and DropAt plays a press, a move and a release.
 */
using UnityEngine;
using Xunit;

public class BoardRules : SceneTest
{
	Draggable rock, card;

	public BoardRules()
	{
		Scenes.Board();
		rock = Scenes.Item("Rock", new Vector3(2, 0, 0), true);
		card = Scenes.Item("Card", new Vector3(-2, 0, 1), false);
		Engine.Step();
	}

	static void DropAt(Draggable item, Vector3 at)
	{
		item.gameObject.SendMessage("OnPress", true);
		// The move sits between press and release, so the release sees the item already at its
		// target.
		item.transform.position = at;
		item.gameObject.SendMessage("OnPress", false);
	}

	[Fact]
	public void ItemThatMayStackStaysOnTheRock()
	{
		card.CanDropOnNonStackable = true;
		DropAt(card, new Vector3(2, 0, 1));
		Assert.Equal(new Vector3(2, 0, 1), card.transform.position);
	}

	[Fact]
	public void NonStackableItemKeepsTheTopLayerAndIsNotPushedByItself()
	{
		DropAt(rock, new Vector3(2, 0, 0));
		Assert.Equal("Top", rock.sprites[0].sortingLayerName);
		Assert.Equal(new Vector3(2, 0, 0), rock.transform.position);
	}

	[Fact]
	public void RemovedListenerIsNotCalled()
	{
		int calls = 0;
		GenericTrigger listener = () => calls++;
		card.AddListener(listener);
		card.RemoveListener(listener);
		DropAt(card, new Vector3(9, 0, 1));
		Engine.Step();
		Assert.Equal(0, calls);
	}

	[Fact]
	public void LoaderWaitsForTheLoadEvenWithNoSecondDelay()
	{
		AutoLoadScene loader = new GameObject("Loader").AddComponent<AutoLoadScene>();
		loader.delay = 0.5f;
		loader.delay2 = 0;
		// 0.6 s passes the 0.5 s delay, so one level is loaded, yet the loader must survive until
		// a further 0.1 s step even with delay2 at 0.
		Engine.Run(0.6f);
		Assert.Single(Application.levelsLoaded);
		Assert.True(loader != null);
		Engine.Step(0.1f);
		Assert.True(loader == null);
	}
}
