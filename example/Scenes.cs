using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each part's objects in code, as its scene and prefabs would: a scene is built inactive and
/// then switched on, so every script wakes with its fields set.
/// </summary>
public static class Scenes
{
	public static GameMain main;
	public static hudController hud;
	public static CrossHairController cross;
	public static P6ResultUI result;
	public static BreedingRoom breeding;
	public static Altar altar;
	public static ConfirmationWindow confirm;
	public static UILabel floating;
	public static TouchBackground board;

	public static GameObject Child(string name, Transform parent, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	public static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>Gives each empty object or widget field (and array slot) of c a child named after it.</summary>
	public static T Wire<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields())
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (t != typeof(GameObject) && t != typeof(UILabel) && t != typeof(UITexture) && t != typeof(UISprite))
				continue;
			Array slots = f.GetValue(c) as Array;
			if (slots != null)
			{
				for (int i = 0; i < slots.Length; i++)
					slots.SetValue(slots.GetValue(i) ?? Make(t, f.Name + i, c.transform), i);
			}
			else if (!f.FieldType.IsArray && f.GetValue(c) == null)
				f.SetValue(c, Make(t, f.Name, c.transform));
		}
		return c;
	}

	static object Make(Type t, string name, Transform parent)
	{
		GameObject go = Child(name, parent);
		return t == typeof(GameObject) ? go : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
	}

	/// <summary>The shooter: game state, player, HUD with radar, cross hair and results screen, and the room and door prefabs.</summary>
	public static void Shooter()
	{
		GameObject root = Root("Shooter");
		main = Child("Main", root.transform).AddComponent<GameMain>();
		main.player = Child("Player", root.transform);
		main.player.tag = "Player";
		main.player.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
		main.selectMenu = Child("SelectMenu", root.transform);
		main.doorObj = Engine.Prefab("Door");
		main.doorObj.AddComponent<DoorComponent>();
		main.doorObj.AddComponent<Renderer>();
		main.roomObj = Room();
		GameObject h = Child("HUD", root.transform);
		h.AddComponent<CardboardHead>();
		hud = h.AddComponent<hudController>();
		hud.weaponIcons = new GameObject[3];
		Wire(hud);
		hud.dot.AddComponent<UITexture>();
		hud.dot.SetActive(false);
		result = Wire(hud.resultScreen.AddComponent<P6ResultUI>());
		hud.resultScreen.SetActive(false);
		cross = Child("CrossHair", h.transform).AddComponent<CrossHairController>();
		cross.cursors = new GameObject[3];
		Wire(cross);
		root.SetActive(true);
	}

	/// <summary>A room prefab: two door places, north and south, whose forward is up and whose up faces out of the room.</summary>
	static GameObject Room()
	{
		GameObject room = Engine.Prefab("Room");
		MapComponent map = room.AddComponent<MapComponent>();
		map.wallMaterial = new Material { name = "brick" };
		map.bgm = "roomBgm";
		GameObject north = Child("North", room.transform, new Vector3(0, 0, 5));
		north.transform.rotation = Quaternion.Euler(-90, 180, 0);
		GameObject south = Child("South", room.transform, new Vector3(0, 0, -5));
		south.transform.rotation = Quaternion.Euler(-90, 0, 0);
		map.candidates.Add(north);
		map.candidates.Add(south);
		Child("WayPoint", room.transform, new Vector3(2, 0, 0)).AddComponent<WayPoint>();
		foreach (float z in new[] { 1f, -4f, 3f })
			Child("Event" + z, room.transform, new Vector3(-2, 0, z)).AddComponent<EventBlock>();
		Enemy<ZombieController>(new Vector3(3, 0, 2), null, room.transform);
		return room;
	}

	public static T Enemy<T>(Vector3 position, Action<T> setup = null, Transform parent = null) where T : EnemyController, new()
	{
		GameObject go = Child(typeof(T).Name, parent, position);
		go.SetActive(false);
		go.AddComponent<Animator>().state = "idle";
		T enemy = go.AddComponent<T>();
		enemy.target = main.player;
		if (setup != null)
			setup(enemy);
		Wire(enemy);
		go.SetActive(true);
		return enemy;
	}

	public static MaidController Maid(Vector3 position)
	{
		return Enemy<MaidController>(position, m =>
		{
			m.hats = new GameObject[2];
			m.weapons = new GameObject[2];
			Wire(m);
			foreach (GameObject g in m.hats)
				g.SetActive(false);
			foreach (GameObject g in m.weapons)
				g.SetActive(false);
		});
	}

	/// <summary>Gazes at the item for the given time, frame by frame, as the player's gaze ray would.</summary>
	public static void Gaze(selectableItem item, float seconds, float frame = 0.1f)
	{
		for (float t = 0; t < seconds - 1e-4f; t += frame)
		{
			item.gazed(GameMain.Instance.weapon);
			Engine.Step(frame);
		}
	}

	public static selectableItem Selectable(string name, Transform parent, SelectType type, int gunID = 0)
	{
		GameObject go = Child(name, parent);
		go.AddComponent<BoxCollider>();
		selectableItem item = go.AddComponent<selectableItem>();
		item.itemType = type;
		item.gunID = gunID;
		return item;
	}

	/// <summary>The ranch: building panels, confirmation window, busy overlay and floating texts; the save starts empty with 1000 coins.</summary>
	public static void Ranch()
	{
		GameObject root = Root("Ranch");
		Wire(Child("Builds", root.transform).AddComponent<BuildController>()).genericPanel.SetActive(false);
		BuildController.LastBuilding = ZallaDexLogin.GameServer.GetBuilding(1);
		confirm = Wire(Child("Confirm", root.transform).AddComponent<ConfirmationWindow>());
		Child("Loading", root.transform).AddComponent<Loading>();
		floating = Wire(Child("Floating", root.transform).AddComponent<TextEffect>()).label;
		ObservePanel observe = Wire(Child("Observe", root.transform).AddComponent<ObservePanel>());
		observe.gameObject.SetActive(false);
		breeding = Wire(Child("Breeding", root.transform).AddComponent<BreedingRoom>());
		breeding.observePanel = observe.gameObject;
		breeding.gameObject.SetActive(false);
		altar = Wire(Child("Altar", root.transform).AddComponent<Altar>());
		altar.observePanel = observe.gameObject;
		altar.gameObject.SetActive(false);
		SaveData.instance.Sheeps.Clear();
		SaveData.instance.coin = 1000;
		SaveData.instance.curse = 0;
		ZallaDexLogin.GameServer.Items.Add("wool");
		root.SetActive(true);
	}

	/// <summary>A sheep on the ranch, saved and known to the server.</summary>
	public static Sheep Sheep(string breed, int gender, int id, int status = 1)
	{
		Sheep sheep = SheepSpawner.AddSheep(breed);
		sheep.gender = gender;
		sheep.status = status;
		SaveData.instance.AddSheep(sheep, id);
		ZallaDexLogin.GameServer.Pets[id.ToString()] = breed;
		return sheep;
	}

	/// <summary>The drag board, 10 by 10 units around the origin, under an orthographic camera.</summary>
	public static void Board()
	{
		GameObject cam = new GameObject("Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		GameObject b = Root("Board");
		b.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		board = b.AddComponent<TouchBackground>();
		b.SetActive(true);
	}

	public static Draggable Item(string name, Vector3 position, bool nonStackable, string layer = "s1")
	{
		GameObject go = Root(name);
		go.transform.position = position;
		SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
		sprite.sortingLayerName = layer;
		Draggable item = go.AddComponent<Draggable>();
		item.collider = go.AddComponent<BoxCollider>();
		item.sprites = new[] { sprite };
		item.NonStackable = nonStackable;
		go.SetActive(true);
		return item;
	}

	/// <summary>Puts the pointer over a world point of the board (72 pixels a unit).</summary>
	public static void Touch(Vector3 world)
	{
		Engine.Pointer(Screen.width / 2 + world.x * 72, Screen.height / 2 + world.y * 72);
	}
}
