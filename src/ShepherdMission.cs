using UnityEngine;

/// <summary>
/// The shepherd's mission progress, kept in PlayerPrefs.
/// </summary>
public class ShepherdMission
{
    public static void AddBreed()
    {
        PlayerPrefs.SetInt("breedCount", PlayerPrefs.GetInt("breedCount") + 1);
    }
}
