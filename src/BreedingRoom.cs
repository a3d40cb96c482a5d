/*
 * Runs the breeding building's panel: choosing a ram and a ewe, paying for and starting a breed,
 * counting down, and collecting the result. OnEnable branches on whether the building has a task.
 * When it is idle, the panel offers all status 1 sheep split by gender; otherwise it shows the
 * pair whose status equals the building id plus 100 and starts the countdown. StartBreed screens
 * the request and opens a confirmation, ConfirmBreed sends the task to the server, and
 * OnBreedStart charges the cost and moves both sheep into the building. Collect sends the
 * completion request once the countdown has ended, and OnCollect returns the pair to status 1 and
 * spawns a lamb on success.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class BreedingRoom : MonoBehaviour {

    public static BreedingRoom instance;

    public UILabel price;
    public UILabel duration;

    public UILabel workshopStatus;

    public UISprite[] ramStars = new UISprite[5];

    public UISprite[] eweStars = new UISprite[5];

    public GameObject maleSwitcher;
    public GameObject femaleSwitcher;

    public UILabel noRam;
    public UILabel noEwe;

    public GameObject breedButtons;
    public GameObject collectButton;

    /// <summary>
    /// True while the building's finish time is still ahead; Update only ticks while it is set, and
    /// Collect refuses to act.
    /// </summary>
    bool countingDown;
    /// <summary>
    /// Seconds gathered since the status text was last refreshed, so Update redraws once per second
    /// instead of every frame.
    /// </summary>
    float timer;

    public UILabel ramName;
    public UILabel ramBreed;
    public UILabel eweName;
    public UILabel eweBreed;
    public GameObject observePanel;


    List<Sheep> breedableRam;
    List<Sheep> breedableEwe;
    /// <summary>
    /// Each index is -1 when its list is empty; RefreshPrice, StartBreed and the Change methods
    /// rely on that.
    /// </summary>
    int ramIdx;
    int eweIdx;

    /// <summary>
    /// Config ranks of the selected pair, written by RefreshRam and RefreshEwe and summed into the
    /// price.
    /// </summary>
    int ramRank;
    int eweRank;

    /// <summary>
    /// Only set by RefreshPrice when both sheep are selected; StartBreed and OnBreedStart use that
    /// last computed value.
    /// </summary>
    ItemCost breedCost;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        ramIdx = eweIdx = -1;
        countingDown = false;
        workshopStatus.text = string.Empty;

        breedableRam = new List<Sheep>();
        breedableEwe = new List<Sheep>();

        // A task of 0 means the building is free, so the panel lists idle sheep to choose from.
        if (BuildController.LastBuilding.task == 0)
        {
            for (int i = 0; i < SaveData.instance.Sheeps.Count; i++)
            {
                // Status 1 sheep are the ones available for breeding; any other status keeps a
                // sheep out of both lists.
                if (SaveData.instance.Sheeps[i].status == 1)
                {
                    if (SaveData.instance.Sheeps[i].gender == 1)
                    {
                        breedableRam.Add(SaveData.instance.Sheeps[i]);
                    }
                    else
                    {
                        breedableEwe.Add(SaveData.instance.Sheeps[i]);
                    }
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

            if (breedableEwe.Count < 1)
            {
                eweName.gameObject.SetActive(false);
                noEwe.enabled = true;
            }
            else
            {
                eweIdx = 0;

                RefreshEwe();
            }

            breedButtons.SetActive(true);
            collectButton.SetActive(false);
            maleSwitcher.SetActive(breedableRam.Count > 1);
            femaleSwitcher.SetActive(breedableEwe.Count > 1);

            // Must follow the two Refresh calls, since the price is built from the ranks they
            // store.
            RefreshPrice();
        }
        else
        {
            breedButtons.SetActive(false);
            collectButton.SetActive(true);

            for (int i = 0; i < SaveData.instance.Sheeps.Count; i++)
            {
                // OnBreedStart tags the pair it places in a building with that building's id plus
                // 100, so this finds the sheep inside this building; for example, id 7 gives
                // status 107.
                if (SaveData.instance.Sheeps[i].status == BuildController.LastBuilding.id + 100)
                {
                    if (SaveData.instance.Sheeps[i].gender == 1)
                    {
                        breedableRam.Add(SaveData.instance.Sheeps[i]);
                    }
                    else
                    {
                        breedableEwe.Add(SaveData.instance.Sheeps[i]);
                    }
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

            if (breedableEwe.Count < 1)
            {
                eweName.gameObject.SetActive(false);
                noEwe.enabled = true;
            }
            else
            {
                eweIdx = 0;

                RefreshEwe();
            }

            RefreshPrice();

            // The busy branch never shows the switchers, because StartCountDown hides them, so the
            // listed pair cannot be changed.
            StartCountDown();
        }

        
    }

    void StartCountDown()
    {
        countingDown = true;

        maleSwitcher.SetActive(false);
        femaleSwitcher.SetActive(false);
        breedButtons.SetActive(false);
        collectButton.SetActive(true);

        // Remaining time is measured against the server clock rather than the device clock.
        double diff = (BuildController.LastBuilding.taskFinish - ZallaDexLogin.GameServer.ServerTime).TotalSeconds;
        // A finish time already passed (diff 0 or less) skips the countdown and shows completion
        // at once, letting Collect proceed.
        if (diff <= 0)
        {
            countingDown = false;
            workshopStatus.text = TextLocalization.Language.text("breedComplete");
        }
        else
        {
            // The fraction is dropped, so 90.7 seconds left is shown as 90.
            workshopStatus.text = TextLocalization.Language.text("timeLeft") + "\n " + TextLocalization.Language.timer((int)diff);
        }
        timer = 0;
    }

    void Update()
    {
        if (!countingDown)
        {
            return;
        }

        // Frames are skipped until a second has accumulated; at 60 frames per second, about 60
        // frames pass between redraws.
        if (timer < 1f)
        {
            timer += Time.deltaTime;
            return;
        }

        timer = 0;

        double diff = (BuildController.LastBuilding.taskFinish - ZallaDexLogin.GameServer.ServerTime).TotalSeconds;
        if (diff <= 0)
        {
            // Turning the flag off stops further refreshes and unlocks Collect.
            countingDown = false;
            workshopStatus.text = TextLocalization.Language.text("breedComplete");
        }
        else
        {
            workshopStatus.text = TextLocalization.Language.text("timeLeft") + "\n " + TextLocalization.Language.timer((int)diff);
        }
    }

    void RefreshPrice()
    {
        if (eweIdx < 0 || ramIdx < 0)
        {
            duration.text = "--";
            price.text = "--";
        }
        else
        {
            //temporarily hard coded
            duration.text = TextLocalization.Language.duration(300);

            // Cost is 100 coins per combined rank; ranks 2 and 3 give 500 coins.
            breedCost = new ItemCost(InGameCurrency.coin, (ramRank + eweRank) * 100);

            // N0 formats with group separators and no decimals, so 1500 shows as "1,500" under an
            // English culture.
            price.text = breedCost.amount.ToString("N0");
        }
    }

    void RefreshRam()
    {
        ramName.gameObject.SetActive(true);
        noRam.enabled = false;
        ramName.text = "[000000]" + breedableRam[ramIdx].sheepName;
        ramBreed.text = TextLocalization.Language.text(breedableRam[ramIdx].breedName);

        int star = ShephardConfig.SheepCfg[breedableRam[ramIdx].breedName]["star"].AsInt;

        ramRank = ShephardConfig.SheepCfg[breedableRam[ramIdx].breedName]["rank"].AsInt;

        for (int i = 0; i < 5; i++)
        {
            ramStars[i].enabled = (star > i);
        }
    }

    void RefreshEwe()
    {
        eweName.gameObject.SetActive(true);
        noEwe.enabled = false;
        eweName.text = "[000000]" + breedableEwe[eweIdx].sheepName;
        eweBreed.text = TextLocalization.Language.text(breedableEwe[eweIdx].breedName);

        int star = ShephardConfig.SheepCfg[breedableEwe[eweIdx].breedName]["star"].AsInt;

        eweRank = ShephardConfig.SheepCfg[breedableEwe[eweIdx].breedName]["rank"].AsInt;

        for (int i = 0; i < 5; i++)
        {
            eweStars[i].enabled = (star > i);
        }
    }

    public void StartBreed()
    {
        if (eweIdx < 0 || ramIdx < 0)
        {
            return;
        }

        // Checks run in order, and only the first failing one shows a message: full ranch, then
        // coins, then a positive curse value.
        if (Sheep.RanchFull)
        {
            TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("tooManySheep"), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(
                                new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), //fade in
                                new TextScaleTween(0.3f, 1f, 3.8f),
                                new TextPositionTween(new Vector3(0, 50), Vector3.zero, 3.8f)//, grow in
                            ), 0.7f, new TextEffectPackage(
                                new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0f), 3f) //fade out
                            ));
        }
        else if (!SaveData.canAfford(breedCost))
        {
            TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("cannotAfford"), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(
                                new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), //fade in
                                new TextScaleTween(0.3f, 1f, 3.8f),
                                new TextPositionTween(new Vector3(0, 50), Vector3.zero, 3.8f)//, grow in
                            ), 0.7f, new TextEffectPackage(
                                new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0f), 3f) //fade out
                            ));
        }
        else if (SaveData.instance.curse > 0)
        {
            TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text("wantNotBreed"), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(
                                new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), //fade in
                                new TextScaleTween(0.3f, 1f, 3.8f),
                                new TextPositionTween(new Vector3(0, 50), Vector3.zero, 3.8f)//, grow in
                            ), 0.7f, new TextEffectPackage(
                                new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0f), 3f) //fade out
                            ));
        }
        else
        {
            ConfirmationWindow.Create(TextLocalization.Language.text("confirmBreed"), ConfirmBreed);
        }
    }

    void ConfirmBreed(bool result)
    {
        if (result)
        {
            Loading.Show();
            //ask the stupid server if you can breed them
            ZallaDexLogin.GameServer.breedQuery(new ZallaDexLogin.BuildQuery(ZallaDexLogin.BuildAction.task, BuildController.LastBuilding.id, breedableRam[ramIdx].sheepID, int.Parse(breedableEwe[eweIdx].sheepID)), OnBreedStart);
        }
    }

    void OnBreedStart(string error, string message)
    {
        Loading.Hide();
        // On error nothing is charged, and both sheep keep status 1.
        if (error != null)
        {
            return;
        }

        //server did allow you to, so play the fun game spend the coins
        SaveData.pay(breedCost);

        // The new status removes both sheep from the idle lists and lets the busy branch of
        // OnEnable find them again when the panel reopens.
        breedableEwe[eweIdx].status = BuildController.LastBuilding.id + 100;
        breedableEwe[eweIdx].GoToHell();
        breedableRam[ramIdx].status = BuildController.LastBuilding.id + 100;
        breedableRam[ramIdx].GoToHell();
        // Switches the panel into its busy layout and starts the timer from the building's finish
        // time.
        StartCountDown();
    }

    public void Collect()
    {
        // Collect does nothing until the countdown reports completion.
        if (countingDown)
        {
            return;
        }
        Loading.Show();
        //ask the stupid server if they are done breeding
        ZallaDexLogin.GameServer.breedQuery(new ZallaDexLogin.BuildQuery(ZallaDexLogin.BuildAction.comtask, BuildController.LastBuilding.id, 0), OnCollect);
    }

    void OnCollect(string error, string message)
    {
        Loading.Hide();
        if (error != null)
        {
            return;
        }
        workshopStatus.text = string.Empty;

        JSONClass response = (JSONClass)JSONNode.Parse(message);
        // A petID of -1 or lower counts as a failed breed; any other value counts as success.
        int success = response["petID"].AsInt;

        // The selected pair is the one inside the building, whether the panel was reopened or the
        // breed was started from it.
        if (eweIdx >= 0)
        {
            // Both sheep return to status 1, so they appear in the idle lists again.
            breedableEwe[eweIdx].status = 1;
            breedableEwe[eweIdx].BackFromGrave();
        }

        if (ramIdx >= 0)
        {
            breedableRam[ramIdx].status = 1;
            breedableRam[ramIdx].BackFromGrave();
        }

        TextEffect.PlayOnQueueAndForget(TextLocalization.Language.text(success > -1 ? "breedSuccess":"breedFail"), 120, new Vector3(0.5f * Screen.width, 0.8f * Screen.height), new TextEffectPackage(
                                new TextColorTween(new Color(1, 1, 1, 0), new Color(1, 0.2f, 0.2f, 1), 3.8f), //fade in
                                new TextScaleTween(0.3f, 1f, 3.8f),
                                new TextPositionTween(new Vector3(0, 50), Vector3.zero, 3.8f)//, grow in
                            ), 0.7f, new TextEffectPackage(
                                new TextColorTween(new Color(1, 0.2f, 0.2f, 1), new Color(1, 0.5f, 0.5f, 0f), 3f) //fade out
                            ));

        if (success > -1)
        {
            // The lamb's breed is the "child" entry of the config for the server's last pet type,
            // and the lamb is stored under the server's pet id.
            Sheep newSheep = SheepSpawner.AddSheep(ShephardConfig.SheepCfg[ZallaDexLogin.GameServer.LastPet.type]["child"]);
            SaveData.instance.AddSheep(newSheep, ZallaDexLogin.GameServer.LastPet.id);

            ObservePanel.subject = newSheep;
            OpenPanelButton.Open(observePanel);

            ShepherdMission.AddBreed();

            SaveData.save();
        }
        else
        {
            // On failure the panel is rebuilt from the updated statuses, which puts the pair back
            // into the selectable lists.
            OnEnable();
        }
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
        // The price is recomputed because the newly selected ram may have a different rank.
        RefreshPrice();
    }

    public void ChangeEwe()
    {
        if (eweIdx < 0)
        {
            return;
        }
        eweIdx++;
        if (eweIdx >= breedableEwe.Count)
        {
            eweIdx = 0;
        }
        RefreshEwe();
        RefreshPrice();
    }

    public void Upgrade()
    {
        BuildController.instance.OpenGeneric();
    }
}
