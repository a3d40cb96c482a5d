using UnityEngine;

/// <summary>
/// The buildings' panels; LastBuilding is the record of the building last opened.
/// </summary>
public class BuildController : MonoBehaviour
{
    public static BuildController instance;
    public static ZallaDexLogin.Building LastBuilding;

    public GameObject genericPanel;

    void Awake()
    {
        instance = this;
    }

    public void OpenGeneric()
    {
        OpenPanelButton.Open(genericPanel);
    }
}
