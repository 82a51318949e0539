/*
 * Builds the main menu scene and the tutorial garage scene in code from the SceneKit builders,
 * filling in the game components' fields and button listeners the way a saved scene would. Build
 * makes the camera with MainMenuScript, a root canvas, the garage, the powerup shop, the options
 * panel, the rank panels, the ads and the wallet, and gives the main, garage and shop screens to
 * MenuSwitchingScript. BuildShopTutorial reuses Garage with free purchases and links the insane
 * mode and recuperation buy buttons to ShopTutorialScript. BuyButton and Arrow find buy buttons by
 * the item strings that Row stores, so those strings must match exactly. Some steps depend on
 * order because GameObject.Find can only return objects that already exist and are active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The `menuNew` scene (also `menu`): the main screen, the garage and the powerup shop, options,
/// the wallet and the ads.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        MainMenuScript menu = Camera("Main Camera").AddComponent<MainMenuScript>();
        Obj("Singleton").AddComponent<SingletonScript>();
        // The blacker sits at the scene root rather than under the canvas. The same object is
        // later given to the LostMenuScript, so both scripts load levels through one fade object.
        menu.levelBlacker = Blacker(null);
        Transform canvas = Ui("Canvas", null).transform;
        // Garage returns the ShopManagerScript on the "ShopManager" child, so
        // shop.transform.parent is the "Garage" root. The garage screen, its back button and
        // BuyButton all rely on that parent.
        ShopManagerScript shop = Garage(canvas);
        MenuSwitchingScript switching = Obj("MenuSwitch", canvas).AddComponent<MenuSwitchingScript>();
        GameObject main = Ui("Main", canvas);
        switching.mainScreenPartsEnable = new[] { main };
        switching.garagePartsEnable = new[] { shop.transform.parent.gameObject };
        switching.shopPartsEnable = new[] { PowerupShop(canvas) };
        Button("GarageBack", shop.transform.parent, switching.OpenMain, "BACK");
        // shopPartsEnable[0] is the "Shop" object that PowerupShop returned, so this must come
        // after the array is assigned.
        Button("ShopBack", switching.shopPartsEnable[0].transform, switching.OpenMain, "BACK");
        LostMenuScript reload = menu.gameObject.AddComponent<LostMenuScript>();
        reload.levelBlacker = menu.levelBlacker;
        // Find succeeds only because Garage has already created the active "ResetShop" button.
        // This listener is added after the shop.ResetShop listener that Garage attached, so a
        // click first resets the shop and then reloads the "shop" level.
        GameObject.Find("ResetShop").GetComponent<Button>().onClick.AddListener(() => reload.LoadLevel("shop"));

        menu.bestScoreText = Label("BestScore", main.transform).gameObject;
        menu.coinsText = Label("MenuCoins", main.transform).gameObject;
        // "default" is one of the level names that Scenes registers for gameplay. The ads script
        // also gets this button.
        Button play = Button("Play", main.transform, () => menu.LoadLevel("default"), "PLAY");
        Button("OpenShop", main.transform, switching.OpenShop, "SHOP");
        Button("OpenGarage", main.transform, switching.OpenGarage, "GARAGE");
        Button("Settings", main.transform, menu.ToggleSettings, "SETTINGS");
        // Hidden deactivates the options panel and returns it, so the settings start closed. The
        // two buttons below are made inside that inactive panel.
        menu.settingsObject = Hidden(Options(main.transform));
        Button("ResetTutorial", menu.settingsObject.transform, menu.ResetTutorial, "RESET TUTORIAL");
        Button("Quit", menu.settingsObject.transform, menu.QuitGame, "QUIT");

        PanelChangerScript panels = Ui("Panels", main.transform).AddComponent<PanelChangerScript>();
        // names and panelObjects are parallel arrays. ChangePanel("play") refers to index 0, the
        // PlayPanel, and "ranks" refers to index 1.
        panels.names = new[] { "play", "ranks" };
        panels.panelObjects = new[] { Ui("PlayPanel", panels.transform), Ui("RanksPanel", panels.transform) };
        foreach (GameObject panel in panels.panelObjects)
        {
            panel.AddComponent<Animator>();
        }
        // The play panel starts as the active panel, before either switch button has been pressed.
        panels.activePanel = panels.panelObjects[0];
        Button("ShowPlayPanel", main.transform, () => panels.ChangePanel("play"), "PLAY");
        Button("ShowRanksPanel", main.transform, () => panels.ChangePanel("ranks"), "RANKS");

        UnityAdsScript ads = Obj("Ads", canvas).AddComponent<UnityAdsScript>();
        ads.tapToPlayButton = play;
        ads.adButtons = new[] { Button("WatchAd", main.transform, ads.ShowAd, "+ COINS") };
        // This button's own listener does nothing, and it is created inactive.
        ads.receiveRewardButton = Button("ReceiveReward", main.transform, () => { }, "RECEIVE");
        Hidden(ads.receiveRewardButton.gameObject);
        CheatsScene.Wallet(canvas);
        // GarageBack has to exist before this Find, which is why the call comes last. The arrow's
        // open-play target is the garage's back button and its play target is the main PLAY
        // button.
        Arrow(canvas, shop, GameObject.Find("GarageBack"), play.gameObject);
    }

    /// <summary>
    /// The `shopCars` scene: the tutorial garage, where the upgrades the tutorial asks for are free.
    /// </summary>
    public static void BuildShopTutorial()
    {
        // This scene has no SingletonScript and no MenuSwitchingScript, so the garage is the only
        // screen.
        MainMenuScript menu = Camera("Main Camera").AddComponent<MainMenuScript>();
        menu.levelBlacker = Blacker(null);
        Transform canvas = Ui("Canvas", null).transform;
        ShopTutorialScript tutorial = Obj("ShopTutorial", canvas).AddComponent<ShopTutorialScript>();
        ShopManagerScript shop = Garage(canvas);
        // With buyForFree set, the shop here charges nothing for the upgrades the tutorial asks
        // for.
        shop.buyForFree = true;
        tutorial.btnPlay = Button("TutorialPlay", canvas, tutorial.PlayGame, "PLAY");
        tutorial.insaneImg = Ui("InsaneBought", canvas).AddComponent<Image>();
        tutorial.recupImg = Ui("RecuperationBought", canvas).AddComponent<Image>();
        // This listener is added after the shop.Buy(item) listener that Row attached. The tutorial
        // key takes Row's label form ("InsaneMode"), not the item form ("insane mode").
        BuyButton(shop, "insane mode").onClick.AddListener(() => tutorial.Buy("InsaneMode"));
        BuyButton(shop, "recuperation").onClick.AddListener(() => tutorial.Buy("Recuperation"));
        // Both the open-play target and the play target are the tutorial's own PLAY button.
        tutorial.arrowScript = Arrow(canvas, shop, tutorial.btnPlay.gameObject, tutorial.btnPlay.gameObject);
        CheatsScene.Wallet(canvas);
    }

    static Button BuyButton(ShopManagerScript shop, string item)
    {
        // Searches the whole garage root for the ShopItemValueScript whose myName equals item. If
        // nothing matches, First throws InvalidOperationException, so an item string that differs
        // from the one passed to Row fails at build time.
        return shop.transform.parent.GetComponentsInChildren<ShopItemValueScript>().First(v => v.myName == item).myButton;
    }

    static TutArrowScript Arrow(Transform parent, ShopManagerScript shop, GameObject openPlay, GameObject play)
    {
        // The arrow is a text label reading "<--" with TutArrowScript attached. Its targets are
        // the insane mode and recuperation buy buttons plus the two play objects it is given.
        TutArrowScript arrow = Label("TutArrow", parent, "<--").gameObject.AddComponent<TutArrowScript>();
        arrow.insaneTarget = BuyButton(shop, "insane mode").gameObject;
        arrow.recupTarget = BuyButton(shop, "recuperation").gameObject;
        arrow.openPlayTarget = openPlay;
        arrow.playTarget = play;
        return arrow;
    }

    static GameObject Options(Transform parent)
    {
        GameObject settings = Ui("SettingsPanel", parent);
        OptionsScript options = settings.AddComponent<OptionsScript>();
        // The "OPTIONS" button is not put in allOptButtons, so it is kept apart from the four
        // buttons listed below.
        Button("Options", settings.transform, options.ToggleOptionsButtons, "OPTIONS");
        Button[] buttons =
        {
            Button("Sound", settings.transform, options.ToggleSound, "SOUND"),
            Button("Vibration", settings.transform, options.ToggleVibration, "VIBRATION"),
            Button("NoAds", settings.transform, options.NoAds, "NO ADS"),
            Button("Privacy", settings.transform, options.GDPR, "PRIVACY"),
        };
        options.allOptButtons = new GameObject[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            options.allOptButtons[i] = buttons[i].gameObject;
            // The buttons are stacked downward from the panel origin, 150 units apart: i = 0 gives
            // y = -150 and i = 3 gives y = -600.
            buttons[i].transform.localPosition = new Vector3(0f, -150f * (i + 1), 0f);
        }
        options.soundOn = Label("SoundOn", settings.transform, "Sound: on").gameObject;
        // Each "on" label starts visible and its "off" label starts hidden.
        options.soundOff = Hidden(Label("SoundOff", settings.transform, "Sound: off").gameObject);
        options.vibrationOn = Label("VibrationOn", settings.transform, "Vibration: on").gameObject;
        options.vibrationOff = Hidden(Label("VibrationOff", settings.transform, "Vibration: off").gameObject);
        return settings;
    }

    public static ShopManagerScript Garage(Transform parent)
    {
        GameObject garage = Ui("Garage", parent);
        ShopManagerScript shop = Obj("ShopManager", garage.transform).AddComponent<ShopManagerScript>();
        // Each call builds a new car list from Tables, so every garage has its own copy.
        shop.cars = Tables.Cars();
        ShopCarInfoScript info = garage.AddComponent<ShopCarInfoScript>();
        info.carNameText = Label("CarName", garage.transform);
        // One card per car, named Car0, Car1 and so on. myId is the card's index into shop.cars. A
        // card shows its locked sprite first and keeps the unlocked sprite on ShopCarScript.
        for (int i = 0; i < shop.cars.Count; i++)
        {
            GameObject card = Ui("Car" + i, garage.transform);
            card.AddComponent<Image>().sprite = new Sprite("Car" + i + "Locked");
            Ui("Car" + i + "Lock", card.transform);
            ShopCarScript car = card.AddComponent<ShopCarScript>();
            car.myId = i;
            car.myUnlockedSprite = new Sprite("Car" + i);
        }
        // MoveCars gets +1 for the next car and -1 for the previous one.
        shop.nextCarBtn = Button("NextCar", garage.transform, () => shop.MoveCars(1), ">");
        shop.prevCarBtn = Button("PrevCar", garage.transform, () => shop.MoveCars(-1), "<");
        shop.buyCarButton = Button("BuyCar", garage.transform, shop.BuySelectedCar);
        shop.paintCarButton = Button("SelectCar", garage.transform, shop.SelectOrPaintCar);
        shop.newCarWarningObject = Label("NewCar", garage.transform, "NEW CAR!").gameObject;
        Button("ResetShop", garage.transform, shop.ResetShop, "RESET SHOP");
        // The first string is the item key used by shop.Buy, ShopItemName, ShopItemValueScript and
        // BuyButton. The second string prefixes the object names, for example "BuyBattery" and
        // "BatteryValue".
        Row(garage.transform, shop, "battery", "Battery", "kWh");
        Row(garage.transform, shop, "max speed", "MaxSpeed", "km/h");
        Row(garage.transform, shop, "recuperation", "Recuperation", "kW");
        Row(garage.transform, shop, "insane mode", "InsaneMode", "s");
        return shop;
    }

    static void Row(Transform parent, ShopManagerScript shop, string item, string label, string units)
    {
        ShopItemName title = Label(label + "Name", parent).gameObject.AddComponent<ShopItemName>();
        title.myName = item;
        title.progressBar = Ui(label + "Bar", parent);
        ShopItemValueScript value = Label(label + "Value", parent).gameObject.AddComponent<ShopItemValueScript>();
        value.myName = item;
        value.myUnits = units;
        // The lambda captures this call's item, so each row's BUY button buys its own upgrade.
        value.myButton = Button("Buy" + label, parent, () => shop.Buy(item), "BUY");
        value.nextLevelText = Label(label + "Next", parent);
        value.buttonCostText = Label(label + "Cost", parent);
        value.coinImage = Ui(label + "Coin", parent);
        value.levelIconsActive = Icons(label + "IconsOn", parent);
        value.levelIconsInactive = Icons(label + "IconsOff", parent);
    }

    static GameObject Icons(string name, Transform parent)
    {
        GameObject icons = Ui(name, parent);
        // Four icons per row, the same count as the level entries in each car's battery and
        // maxSpeed arrays.
        for (int i = 0; i < 4; i++)
        {
            Ui(name + i, icons.transform).AddComponent<Image>();
        }
        return icons;
    }

    static GameObject PowerupShop(Transform parent)
    {
        GameObject part = Ui("Shop", parent);
        GameObject panel = Ui("PowerupPanel", part.transform);
        panel.AddComponent<Image>();
        ShopPowerupScript powerups = panel.AddComponent<ShopPowerupScript>();
        // Tables.Powerups writes into the powerup objects that the component already holds, rather
        // than replacing them.
        Tables.Powerups(powerups);
        powerups.pwrName = Label("PwrName", panel.transform);
        powerups.pwrDescription = Label("PwrDescription", panel.transform);
        // The name, value, bar and image arrays are parallel, with one index per stat row. All
        // three rows are filled by the loop below.
        powerups.upgrNames = new Text[3];
        powerups.upgrValues = new Text[3];
        powerups.upgrBars = new GameObject[3];
        powerups.upgrImgs = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject row = Ui("PwrRow" + i, panel.transform);
            powerups.upgrImgs[i] = row.AddComponent<Image>();
            powerups.upgrNames[i] = Label("PwrStat" + i, row.transform);
            powerups.upgrValues[i] = Label("PwrValue" + i, row.transform);
            powerups.upgrBars[i] = Ui("PwrBar" + i, row.transform);
        }
        powerups.pwrUpgrade = Button("PwrUpgrade", panel.transform, powerups.UpgradePowerup);
        // Each foreach iteration has its own name variable, so every select button passes its own
        // powerup name to DisplayPowerup.
        foreach (string name in new[] { "greenLine", "magnet", "shield", "battery", "greenLights" })
        {
            Button("Select_" + name, part.transform, () => powerups.DisplayPowerup(name), name);
        }

        PowerupsShop unlock = Ui("UnlockPanel", part.transform).AddComponent<PowerupsShop>();
        // This panel uses its own list of four names, separate from the five select buttons above.
        // unlocked, powerupObjects and infos are sized from it and indexed in step with it.
        unlock.names = new[] { "shield", "energy", "magnet", "hack" };
        unlock.unlocked = new bool[unlock.names.Length];
        unlock.powerupObjects = new GameObject[unlock.names.Length];
        unlock.infos = new GameObject[unlock.names.Length];
        unlock.unlockedColor = Color.white;
        unlock.lockedColor = Color.grey;
        for (int i = 0; i < unlock.names.Length; i++)
        {
            // Copying the name into a local gives each Show button's lambda its own value.
            // Capturing the for loop's i instead would leave every button seeing the final value.
            string name = unlock.names[i];
            unlock.powerupObjects[i] = Ui("Unlock_" + name, unlock.transform);
            Ui("Unlock_" + name + "Icon", unlock.powerupObjects[i].transform).AddComponent<Image>();
            unlock.infos[i] = Hidden(Label("Info_" + name, unlock.transform, "About " + name).gameObject);
            Button("Show_" + name, unlock.transform, () => unlock.ShowPowerup(name), name);
        }
        // The UNLOCK button starts hidden.
        unlock.buyButton = Hidden(Button("BuyPowerup", unlock.transform, unlock.BuyPowerup, "UNLOCK").gameObject);
        Button("SavePowerups", unlock.transform, unlock.Save, "SAVE");
        return part;
    }
}
