/*
 * Holds the ranch's coin, curse and sheep in one instance that load builds from PlayerPrefs on the
 * first read, and save writes it back. Each sheep sits under indexed keys such as "sheep0.name",
 * and "sheeps" holds the count that load reads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranch's save: its sheep, the curse and the coin balance, kept in PlayerPrefs and loaded on
/// first use.
/// </summary>
public class SaveData
{
    private static SaveData _instance;
    public static SaveData instance { get { if (_instance == null) load(); return _instance; } }

    public List<Sheep> Sheeps = new List<Sheep>();
    public int curse;
    public int coin;

    public void AddSheep(Sheep sheep, int id)
    {
        // The id is stored as text, but save parses it back with int.Parse, so it must stay
        // numeric.
        sheep.sheepID = id.ToString();
        Sheeps.Add(sheep);
    }

    public static bool canAfford(ItemCost cost)
    {
        // A balance equal to the cost is enough: coin 50 and amount 50 gives true.
        return instance.coin >= cost.amount;
    }

    public static void pay(ItemCost cost)
    {
        // Nothing is checked here, so callers ask canAfford first, or coin drops below zero.
        instance.coin -= cost.amount;
    }

    public static void save()
    {
        PlayerPrefs.SetInt("coin", instance.coin);
        PlayerPrefs.SetInt("curse", instance.curse);
        PlayerPrefs.SetInt("sheeps", instance.Sheeps.Count);
        for (int i = 0; i < instance.Sheeps.Count; i++)
        {
            Sheep sheep = instance.Sheeps[i];
            string key = "sheep" + i + ".";
            PlayerPrefs.SetInt(key + "id", int.Parse(sheep.sheepID));
            PlayerPrefs.SetString(key + "name", sheep.sheepName);
            PlayerPrefs.SetString(key + "breed", sheep.breedName);
            PlayerPrefs.SetInt(key + "gender", sheep.gender);
            PlayerPrefs.SetInt(key + "status", sheep.status);
        }
    }

    static void load()
    {
        _instance = new SaveData();
        _instance.coin = PlayerPrefs.GetInt("coin");
        _instance.curse = PlayerPrefs.GetInt("curse");
        // Missing keys read as 0, so without a save the ranch starts empty.
        int count = PlayerPrefs.GetInt("sheeps");
        for (int i = 0; i < count; i++)
        {
            string key = "sheep" + i + ".";
            Sheep sheep = SheepSpawner.AddSheep(PlayerPrefs.GetString(key + "breed"));
            sheep.sheepName = PlayerPrefs.GetString(key + "name");
            sheep.gender = PlayerPrefs.GetInt(key + "gender");
            sheep.status = PlayerPrefs.GetInt(key + "status");
            // Any status but 1 or 2 deactivates the sheep, which still stays in the list.
            if (sheep.status != 1 && sheep.status != 2)
            {
                sheep.GoToHell();
            }
            _instance.AddSheep(sheep, PlayerPrefs.GetInt(key + "id"));
        }
    }
}
