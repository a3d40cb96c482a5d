using UnityEngine;

public class SheepSpawner
{
    /// <summary>
    /// Places a new sheep of the breed on the ranch, named after its breed.
    /// </summary>
    public static Sheep AddSheep(string breed)
    {
        Sheep sheep = new GameObject(breed).AddComponent<Sheep>();
        sheep.breedName = breed;
        sheep.sheepName = TextLocalization.Language.text(breed);
        return sheep;
    }
}
