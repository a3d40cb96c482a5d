using UnityEngine;

/// <summary>
/// Shows the sheep set as subject when the panel opens.
/// </summary>
public class ObservePanel : MonoBehaviour
{
    public static Sheep subject;

    public UILabel sheepName;
    public UILabel sheepBreed;

    void OnEnable()
    {
        sheepName.text = subject.sheepName;
        sheepBreed.text = TextLocalization.Language.text(subject.breedName);
    }
}
