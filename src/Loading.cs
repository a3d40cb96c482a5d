using UnityEngine;

/// <summary>
/// The busy overlay shown while the server is asked.
/// </summary>
public class Loading : MonoBehaviour
{
    private static Loading _instance;

    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
    }

    public static void Show()
    {
        _instance.gameObject.SetActive(true);
    }

    public static void Hide()
    {
        _instance.gameObject.SetActive(false);
    }
}
