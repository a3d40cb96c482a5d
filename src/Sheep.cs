using UnityEngine;

/// <summary>
/// A sheep of the ranch. status: 1 on the ranch, 2 old, 4 sacrificed, building id + 100 inside a
/// building; gender 1 is a ram.
/// </summary>
public class Sheep : MonoBehaviour
{
    // The most sheep the ranch holds.
    const int MAXSHEEP = 20;

    public string sheepID;
    public string sheepName;
    public string breedName;
    public int gender;
    public int status = 1;

    public static bool RanchFull
    {
        get { return SaveData.instance.Sheeps.FindAll(s => s.status == 1 || s.status == 2).Count >= MAXSHEEP; }
    }

    public void GoToHell()
    {
        gameObject.SetActive(false);
    }

    public void BackFromGrave()
    {
        gameObject.SetActive(true);
    }
}
