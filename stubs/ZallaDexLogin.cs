// Stand-in for the client of the game's server. No server runs: this client keeps the server's
// records itself (stats, pets, buildings and their tasks) and answers each query on the next frame,
// or never while the host keeps it offline.
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZallaDexLogin
{
	public delegate void ZallaDexProfileCallback(string error, string message);

	public enum StatsAction { earn }
	public enum BuildAction { task, comtask, destroy }

	public class StatsQuery
	{
		internal string key;
		internal int value;
		public StatsQuery(StatsAction action, string key, int value)
		{
			this.key = key;
			this.value = value;
		}
	}

	public class BuildQuery
	{
		internal BuildAction action;
		internal int building, ewe;
		internal string ram;

		public BuildQuery(BuildAction action, int building, string ram, int ewe)
		{
			this.action = action;
			this.building = building;
			this.ram = ram;
			this.ewe = ewe;
		}

		public BuildQuery(BuildAction action, int building, int ewe) : this(action, building, null, ewe) { }
	}

	/// <summary>A building's record; task is 0 while the building is idle.</summary>
	public class Building
	{
		public int id, task;
		public DateTime taskFinish;
		internal string ram;
		internal int ewe;
	}

	public class Pet
	{
		public int id;
		public string type;
	}

	public static class GameServer
	{
		const int TASKSECONDS = 300;
		static readonly DateTime start = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		static Dictionary<int, Building> buildings = new Dictionary<int, Building>();
		static int nextPet = 1000;
		static List<Action> answers = new List<Action>();

		public static string GameID = "P6", IMEI = "000000000000000";
		public static Pet LastPet;
		/// <summary>The server's records, which the host seeds: each pet's breed by id, and the items the altar gives.</summary>
		public static Dictionary<string, string> Pets = new Dictionary<string, string>();
		public static List<string> Items = new List<string>();
		public static Dictionary<string, int> stats = new Dictionary<string, int>();
		public static bool offline;

		/// <summary>Runs with the game's time, so a run need not wait for a task in real time.</summary>
		public static DateTime ServerTime { get { return start.AddSeconds(Time.time); } }

		public static Building GetBuilding(int id)
		{
			Building b;
			if (!buildings.TryGetValue(id, out b))
				buildings[id] = b = new Building { id = id };
			return b;
		}

		public static void statsQuery(StatsQuery query, ZallaDexProfileCallback callback)
		{
			if (!offline)
				answers.Add(() => Stats(query, callback));
		}

		public static void breedQuery(BuildQuery query, ZallaDexProfileCallback callback)
		{
			if (!offline)
				answers.Add(() => Breed(query, callback));
		}

		/// <summary>The engine delivers the answers at the start of each frame.</summary>
		internal static void Deliver()
		{
			List<Action> due = new List<Action>(answers);
			answers.Clear();
			due.ForEach(a => a());
		}

		static void Stats(StatsQuery query, ZallaDexProfileCallback callback)
		{
			int total;
			stats.TryGetValue(query.key, out total);
			stats[query.key] = total += query.value;
			callback(null, "{\"" + query.key + "\":" + total + "}");
		}

		static void Breed(BuildQuery query, ZallaDexProfileCallback callback)
		{
			Building b = GetBuilding(query.building);
			string type;
			switch (query.action)
			{
			case BuildAction.task:
				if (b.task != 0)
				{
					callback("building busy", null);
					return;
				}
				b.task = 1;
				b.taskFinish = ServerTime.AddSeconds(TASKSECONDS);
				b.ram = query.ram;
				b.ewe = query.ewe;
				callback(null, "{}");
				return;
			case BuildAction.comtask:
				if (b.task == 0 || ServerTime < b.taskFinish)
				{
					callback("task not finished", null);
					return;
				}
				b.task = 0;
				// The lamb takes the line of one parent at random; a pet the server does not know
				// breeds nothing.
				if (!Pets.TryGetValue(Random.Range(0, 2) == 0 ? b.ram : b.ewe.ToString(), out type))
				{
					callback(null, "{\"petID\":-1}");
					return;
				}
				LastPet = new Pet { id = nextPet++, type = type };
				Pets[LastPet.id.ToString()] = type;
				callback(null, "{\"petID\":" + LastPet.id + "}");
				return;
			default:
				if (!Pets.Remove(query.ram))
				{
					callback("no such pet", null);
					return;
				}
				callback(null, "{\"item\":\"" + Items[Random.Range(0, Items.Count)] + "\"}");
				return;
			}
		}

		internal static void Reset()
		{
			buildings.Clear();
			Pets.Clear();
			Items.Clear();
			stats.Clear();
			answers.Clear();
			offline = false;
			LastPet = null;
		}
	}
}
