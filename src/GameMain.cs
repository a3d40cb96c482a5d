using UnityEngine;
using System.Collections.Generic;

public enum SelectType { UI, Input, Weapon, Exit }

/// <summary>
/// The shooter's game state: the player, the rooms built so far, the weapon held and the counters
/// shown on the results screen.
/// </summary>
public class GameMain : MonoBehaviour {
	private static GameMain _instance;
	public static GameMain Instance { get { return _instance; } }

	public GameObject player;
	public GameObject doorObj;
	public GameObject roomObj;
	public GameObject selectMenu;

	public bool isWin;
	public int zombieKilled;
	public int roomPassed;
	public int weapon;

	public List<MapComponent> rooms = new List<MapComponent>();

	void Awake () {
		_instance = this;
	}

	public GameObject getPlayer () {
		return player;
	}

	public void connectRoom () {
		MapComponent room = (Instantiate(roomObj) as GameObject).GetComponent<MapComponent>();
		// Only the first room is built without an entrance.
		room.init(rooms.Count == 0);
		if (rooms.Count > 0) {
			room.connect(rooms[rooms.Count - 1]);
			roomPassed++;
		}
		rooms.Add(room);
	}

	public void SelectDone () {
		selectMenu.SetActive(false);
		hudController.changeCursorMode(cursorMode.CrossHair);
	}

	public void ChangeWeapon (int id) {
		weapon = id;
		hudController.changeWeaponIcon(id);
	}

	public void reset () {
		isWin = false;
		zombieKilled = 0;
		roomPassed = 0;
		foreach (MapComponent room in rooms)
			Destroy(room.gameObject);
		rooms.Clear();
		hudController.reset();
	}
}
