/*
 * Lets the player pick one breedable ram and sacrifice it at the altar building. OnEnable builds
 * the candidate list from the saved sheep and selects the first one. ChangeRam cycles the
 * selection, and RefreshRam redraws it. Collect asks for confirmation, ConfirmSac sends the
 * destroy request for the current building and ram, and OnSacrifice applies the result locally and
 * rebuilds the list by calling OnEnable again. ramIdx is -1 whenever the list is empty, and
 * Collect and ChangeRam check it first.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Altar : MonoBehaviour {

    public static Altar instance;

    public UILabel noRam;

    public UISprite[] ramStars = new UISprite[5];

    public UILabel ramName;
    public UILabel ramBreed;
    public GameObject maleSwitcher;
    public GameObject observePanel;
    
    List<Sheep> breedableRam;
    /// <summary>
    /// Index into breedableRam, or -1 when there is no ram to show; Collect and ChangeRam return
    /// early on -1.
    /// </summary>
    int ramIdx;

    int ramRank;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        ramIdx = -1;
        
        breedableRam = new List<Sheep>();
        for (int i = 0; i < SaveData.instance.Sheeps.Count; i++)
        {
            // Only males (gender 1) with status 1 or 2 qualify, so a sacrificed ram, which gets
            // status 4, drops out when the list is rebuilt.
            if (SaveData.instance.Sheeps[i].gender == 1 && (SaveData.instance.Sheeps[i].status == 1 || SaveData.instance.Sheeps[i].status == 2))
            {
                breedableRam.Add(SaveData.instance.Sheeps[i]);
            }
        }

        if (breedableRam.Count < 1)
        {
            ramName.gameObject.SetActive(false);
            noRam.enabled = true;
        }
        else
        {
            ramIdx = 0;

            RefreshRam();
        }
        // The switcher is only shown when there are two or more rams to cycle through.
        maleSwitcher.SetActive(breedableRam.Count > 1);
    }

    void RefreshRam()
    {
        ramName.gameObject.SetActive(true);
        noRam.enabled = false;
        ramName.text = "[000000]" + breedableRam[ramIdx].sheepName;
        // Status 2 rams use the "old" variant of the breed text.
        if (breedableRam[ramIdx].status == 2)
        {
            ramBreed.text = TextLocalization.Language.text(breedableRam[ramIdx].breedName,"old");
        }
        else
        {
            ramBreed.text = TextLocalization.Language.text(breedableRam[ramIdx].breedName);
        }

        int star = ShephardConfig.SheepCfg[breedableRam[ramIdx].breedName]["star"].AsInt;

        ramRank = ShephardConfig.SheepCfg[breedableRam[ramIdx].breedName]["rank"].AsInt;

        // Lights the first star sprites up to the configured count; a star value of 3 enables
        // indices 0 to 2 and hides 3 and 4.
        for (int i = 0; i < 5; i++)
        {
            ramStars[i].enabled = (star > i);
        }
    }

    public void Collect()
    {
        if (ramIdx < 0)
        {
            return;
        }

        ConfirmationWindow.Create(TextLocalization.Language.text("confirmSac"), ConfirmSac);
    }

    void ConfirmSac(bool result)
    {
        if (!result)
        {
            return;
        }
        Loading.Show();
        ZallaDexLogin.GameServer.breedQuery(new ZallaDexLogin.BuildQuery(ZallaDexLogin.BuildAction.destroy, BuildController.LastBuilding.id, breedableRam[ramIdx].sheepID, 0), OnSacrifice);
    }

    void OnSacrifice(string error, string message)
    {
        Loading.Hide();
        // On a server error only the loading indicator is cleared; the ram keeps its status and
        // stays selected.
        if (error != null)
        {
            return;
        }

        breedableRam[ramIdx].status = 4;
        breedableRam[ramIdx].GoToHell();

        JSONClass response = (JSONClass)JSONNode.Parse(message);
        string item = response["item"];

        TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("getItem", item), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(
                                new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), //fade in
                                new TextScaleTween(0.3f, 1f, 3.8f),
                                new TextPositionTween(new Vector3(0, 50), Vector3.zero, 3.8f)//, grow in
                            ), 0.7f, new TextEffectPackage(
                                new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0f), 3f) //fade out
                            ));

        // Rebuilding the list removes the sacrificed ram and resets the selection, and hides the
        // name if no ram remains.
        OnEnable();
    }


    public void ChangeRam()
    {
        if (ramIdx < 0)
        {
            return;
        }
        ramIdx++;
        if (ramIdx >= breedableRam.Count)
        {
            ramIdx = 0;
        }
        RefreshRam();
    }

    public void Upgrade()
    {
        BuildController.instance.OpenGeneric();
    }
}
