/*
 * Assembles the gameplay scene in code: the camera with movement and effect settings, the managers
 * and HUD under one canvas, the player car with its models and effects, the score and end-of-run
 * menus, and a road generator with its regions, blocks, traffic and pickups. Build calls the
 * helpers in an order set by their references: the DriveScript from Car is passed to
 * ScoreAndMenus, Hud and Road, and Road's generator goes onto the tap-to-play manager that
 * ScoreAndMenus returns. The shared constants keep layers and block length consistent across
 * colliders, triggers and generators, and most helpers return what they build so callers can store
 * it in a script field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The `default` scene (also `tutorial1`, `tutorial2`, `tutorial3`): the car, the camera, the road
/// with its generators and prefabs, the managers, the HUD and the end-of-run menus.
/// </summary>
public static class GameplayScene
{
    /// <summary>
    /// Layer of the player car, its trigger, the crash car and every traffic car built here, so all
    /// of them share one physics layer.
    /// </summary>
    const int CarLayer = 9;
    /// <summary>
    /// Layer of road blocks and green lanes.
    /// </summary>
    const int GroundLayer = 10;
    /// <summary>
    /// Length of a standard block along x; its ground box is centred at -BlockLength / 2 = -15, so
    /// a block at origin 0 covers x from -30 to 0, the direction the car faces.
    /// </summary>
    const float BlockLength = 30f;

    public static void Build()
    {
        // The camera starts at the same position and angles as posStraight and rotStraight, so it
        // begins in the straight pose.
        GameObject camera = Camera("Main Camera");
        camera.transform.position = new Vector3(8f, 4f, 0f);
        camera.transform.eulerAngles = new Vector3(15f, 270f, 0f);
        CameraMoveScript move = camera.AddComponent<CameraMoveScript>();
        move.adjustSpeed = 2f;
        move.posStraight = new Vector3(8f, 4f, 0f);
        move.rotStraight = new Vector3(15f, 270f, 0f);
        // The up and down poses shift height by one unit and pitch by five degrees either way from
        // the straight pose (8, 4, 0) at 15 degrees.
        move.posUp = new Vector3(8f, 5f, 0f);
        move.rotUp = new Vector3(10f, 270f, 0f);
        move.posDown = new Vector3(8f, 3f, 0f);
        move.rotDown = new Vector3(20f, 270f, 0f);
        move.minDeg = -10f;
        move.maxDeg = 10f;
        CameraEffectsScript effects = camera.AddComponent<CameraEffectsScript>();
        effects.nitroPosAdd = new Vector3(2f, 0.5f, 0f);
        effects.nitroFovAdd = 15f;
        effects.shakeTime = 0.5f;
        effects.shakeStrength = 0.5f;
        effects.allowBlackAndWhite = true;
        effects.blackAndWhiteMat = new Material("BlackAndWhite");

        GameManagerScript manager = Obj("GameManager").AddComponent<GameManagerScript>();
        // A mask, not a layer index: only bit 10 is set, so the value is 1024.
        manager.groundLayers = 1 << GroundLayer;
        // This canvas parents every HUD, menu and popup element built here and in the helpers it
        // is passed to.
        Transform canvas = Ui("Canvas", null).transform;
        LevelFillScript levelFill = Obj("LevelFill").AddComponent<LevelFillScript>();
        levelFill.levels = Tables.Levels();
        levelFill.nowLevelText = Label("LevelNow", canvas);
        levelFill.nextLevelText = Label("LevelNext", canvas);
        levelFill.imgFill = Ui("LevelBar", canvas).AddComponent<Image>();
        levelFill.maxFillColor = new Color(1f, 0.5f, 0f);
        levelFill.maxTurboLevelFillParticles = Hidden(Obj("LevelBarParticles", canvas));
        // Tables.Powerups is handed the shop component to fill; nothing is kept from the call.
        Tables.Powerups(Obj("PowerupShop").AddComponent<ShopPowerupScript>());
        LevelManagerScript ranks = Obj("LevelManager").AddComponent<LevelManagerScript>();
        ranks.levels = Tables.Ranks();
        // The panel is made before its label and button, because both take its transform as their
        // parent.
        ranks.lvlUpPanel = Hidden(Ui("LevelUpPanel", canvas));
        ranks.infoText = Label("RankInfo", ranks.lvlUpPanel.transform);
        ranks.unlockTextPrefab = Engine.Prefab("RankReward", typeof(RectTransform), typeof(Text));
        Button("GetReward", ranks.lvlUpPanel.transform, ranks.GetReward, "TAKE");

        // Car must run before ScoreAndMenus, Hud and Road, all of which take its DriveScript; Road
        // runs last, and its generator is stored on the TapToPlayScript returned earlier.
        Powerups(canvas);
        DriveScript car = Car();
        TapToPlayScript tap = ScoreAndMenus(camera, car, canvas);
        Hud(car, canvas);
        tap.generateRoad = Road(car, canvas);
    }

    static void Powerups(Transform canvas)
    {
        PowerupsScript powerups = Obj("Powerups").AddComponent<PowerupsScript>();
        powerups.canvas = Ui("PowerupIcons", canvas);
        powerups.pwrUI = Engine.Prefab("PowerupIcon", typeof(RectTransform), typeof(Image));
        // The time label is parented inside the icon prefab itself, next to the UIPowerupScript
        // that holds it.
        powerups.pwrUI.AddComponent<UIPowerupScript>().timeText = Label("PowerupTime", powerups.pwrUI.transform);
        powerups.shieldPrefab = PowerupModel("ShieldModel");
        powerups.energyPrefab = PowerupModel("EnergyModel");
        powerups.magnetPrefab = PowerupModel("MagnetModel");
        powerups.hackPrefab = PowerupModel("HackModel");
        powerups.shieldImg = new Sprite("ShieldIcon");
        powerups.energyImg = new Sprite("EnergyIcon");
        powerups.magnetImg = new Sprite("MagnetIcon");
        powerups.hackImg = new Sprite("HackIcon");
        powerups.distanceBetweenPowerUps = 1.5f;
        powerups.distanceBetweenUis = 120f;
        powerups.offset = new Vector3(0f, 2.5f, 0f);
    }

    /// <summary>
    /// Makes one powerup model prefab with a renderer and a CarPowerupScript, plus a child named
    /// after it with a Glow suffix; "ShieldModel" gets the child "ShieldModelGlow".
    /// </summary>
    static GameObject PowerupModel(string name)
    {
        GameObject model = Engine.Prefab(name, typeof(MeshRenderer), typeof(CarPowerupScript));
        Obj(name + "Glow", model.transform);
        return model;
    }

    static DriveScript Car()
    {
        // Turned 270 degrees about y, the car's forward axis points along negative x, the
        // direction in which each block extends from its origin.
        GameObject go = Obj("Car");
        go.tag = "Car";
        go.layer = CarLayer;
        go.transform.eulerAngles = new Vector3(0f, 270f, 0f);
        // Gravity is off and mass is 1000, the same as the crash car built by CrashCar.
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.mass = 1000f;
        // A 2 wide, 1.4 high and 4 long box centred 0.7 up, so its bottom is at y 0; the crash,
        // crossroad and traffic cars use the same box.
        BoxCollider body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 0.7f, 0f);
        body.size = new Vector3(2f, 1.4f, 4f);
        go.AddComponent<Animator>();
        // The trigger child gets its own kinematic Rigidbody, which in Unity keeps its collider
        // out of the parent body's compound collider.
        GameObject trigger = Obj("CarTrigger", go.transform, typeof(Rigidbody));
        trigger.GetComponent<Rigidbody>().isKinematic = true;
        trigger.tag = "CarTrigger";
        trigger.layer = CarLayer;
        BoxCollider triggerBox = trigger.AddComponent<BoxCollider>();
        triggerBox.isTrigger = true;
        triggerBox.center = body.center;
        // Same centre as the body but 3 by 7, so it reaches 0.5 past each side and 1.5 past each
        // end of the body.
        triggerBox.size = new Vector3(3f, 1.4f, 7f);
        // One model per entry in Tables.Cars, numbered from 0, so each model's myId equals its
        // index in that table.
        for (int i = 0; i < Tables.Cars().Count; i++)
        {
            CarModel(go.transform, i);
        }

        DriveScript ds = go.AddComponent<DriveScript>();
        ds.loadFromShop = true;
        ds.carNotOnLineKmhSpeed = 0f;
        ds.accelerationSpeed = 0.05f;
        ds.slowingSpeed = 0.2f;
        ds.brakingStrength = 15f;
        ds.pedalToMaxSec = 1f;
        ds.pedalToZeroSec = 1f;
        ds.recuperationToMaxSec = 2f;
        ds.allowCrashCar = true;
        ds.notDrivingCautionTime = 2f;
        ds.notDrivingCrashTime = 4f;
        ds.oilSideSpeed = 60f;
        ds.constructionCarPerformance = 0.5f;
        ds.constructionEnergyLoss = 2f;
        ds.offsetFromRay = 0f;
        ds.offsettingYSpeed = 5f;
        // Four lanes of 3.5 cover 14 units across; the ground boxes in Block are 16 deep, one unit
        // wider on each side.
        ds.lineCount = 4;
        ds.lineSize = 3.5f;
        ds.maxZ = 7.5f;
        ds.line = 1;
        ds.maxDeg = 10f;
        ds.checkpointMeters = 300;
        ds.scoreMultiplier = 1f;
        ds.showOverallCoins = false;
        ds.allowCoinPickupEffect = true;
        ds.maxEnergy = 30f;
        ds.myEnergy = 1000f;
        ds.energyLossAtFullSpeed = 1f;
        ds.greenAreaAdd = 0.4f;
        ds.maxPedalBarValue = 1f;
        ds.maxRecupBarValue = 1f;
        ds.checkpointTimeIn = 0.5f;
        ds.checkpointTime = 2f;
        // z = -1.75 is half a lane (3.5 / 2) off the centre line; the start coin in Road uses the
        // same z, and the oil and powerup pickup the mirrored 1.75.
        go.transform.position = new Vector3(0f, 0f, -1.75f);
        ds.crashCar = CrashCar();

        PathDrawerScript path = go.AddComponent<PathDrawerScript>();
        path.drawTime = 1.5f;
        path.offset = new Vector3(0f, 0.05f, 0f);
        // The wheel markers sit 0.9 to either side and 1.3 toward the rear, inside the 2 wide, 4
        // long body.
        path.pathDrawerR = Obj("SkidR", go.transform, typeof(LineRenderer));
        path.pathDrawerL = Obj("SkidL", go.transform, typeof(LineRenderer));
        path.wheelR = Obj("WheelR", go.transform);
        path.wheelR.transform.localPosition = new Vector3(0.9f, 0f, -1.3f);
        path.wheelL = Obj("WheelL", go.transform);
        path.wheelL.transform.localPosition = new Vector3(-0.9f, 0f, -1.3f);
        go.AddComponent<SwipeScript>();

        ds.speedTextAboveCar = Hidden(Obj("SpeedAboveCar", go.transform, typeof(TextMesh)));
        ds.leftLightMesh = Obj("BrakeLightL", go.transform).AddComponent<MeshRenderer>();
        ds.rightLightMesh = Obj("BrakeLightR", go.transform).AddComponent<MeshRenderer>();
        ds.leftLightMesh.enabled = false;
        ds.rightLightMesh.enabled = false;
        ds.energyAddParticle = Obj("EnergyAdd", go.transform).AddComponent<ParticleSystem>();
        // The smoke is not stored on the DriveScript; only its CarCrashSmoke tag sets it apart.
        Obj("CrashSmoke", go.transform, typeof(ParticleSystem)).tag = "CarCrashSmoke";
        ds.energySprite = new Sprite("EnergyPowerup");
        ds.coinPickupParticle = Engine.Prefab("CoinPickup", typeof(ParticleSystem));
        ds.killerExplosionParticles = Engine.Prefab("KillerExplosion", typeof(ParticleSystem));
        // The shield is a kinematic trigger capsule along z (direction 2) of radius 2.5 and length
        // 6, raised 1 unit; it runs one unit past each end of the 4-long body and 1.5 past each
        // side.
        GameObject shield = Obj("Shield", go.transform, typeof(Rigidbody), typeof(MeshRenderer));
        shield.GetComponent<Rigidbody>().isKinematic = true;
        CapsuleCollider bubble = shield.AddComponent<CapsuleCollider>();
        bubble.isTrigger = true;
        bubble.radius = 2.5f;
        bubble.height = 6f;
        bubble.direction = 2;
        bubble.center = new Vector3(0f, 1f, 0f);
        shield.AddComponent<PlayerShieldScript>();
        return ds;
    }

    /// <summary>
    /// Builds the prefab stored as the DriveScript's crashCar: the player's body box, mass and
    /// gravity setting, but tagged EnemyCar, with a CrashCarScript whose defRot equals the player's
    /// heading of 270 degrees.
    /// </summary>
    static GameObject CrashCar()
    {
        GameObject crash = Engine.Prefab("CrashCar", typeof(Rigidbody), typeof(Animator));
        crash.tag = "EnemyCar";
        crash.layer = CarLayer;
        crash.GetComponent<Rigidbody>().useGravity = false;
        crash.GetComponent<Rigidbody>().mass = 1000f;
        BoxCollider box = crash.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.7f, 0f);
        box.size = new Vector3(2f, 1.4f, 4f);
        CrashCarScript script = crash.AddComponent<CrashCarScript>();
        script.speed = 5f;
        script.defRot = new Vector3(0f, 270f, 0f);
        return crash;
    }

    /// <summary>
    /// Builds model id under the car: a body renderer, a wheels holder with a ParticleSystem and
    /// one spinning wheel, two turbo emitters and a brake glow, all named with the id, so id 2
    /// gives Model2, Body2, Wheels2 and so on.
    /// </summary>
    static void CarModel(Transform car, int id)
    {
        GameObject model = Obj("Model" + id, car);
        GameObject body = Obj("Body" + id, model.transform, typeof(MeshRenderer));
        GameObject wheels = Obj("Wheels" + id, model.transform, typeof(ParticleSystem));
        Obj("Wheel" + id, wheels.transform, typeof(WheelSpinScript));
        PlayerCarModelScript script = model.AddComponent<PlayerCarModelScript>();
        script.myId = id;
        script.carBody = body.transform;
        script.tiltMultiplier = 5f;
        script.mainBodyMeshRenderer = body.GetComponent<MeshRenderer>();
        script.smallTurboParticles = Obj("SmallTurbo" + id, model.transform);
        script.bigTurboParticles = Obj("BigTurbo" + id, model.transform);
        foreach (GameObject turbo in new[] { script.smallTurboParticles, script.bigTurboParticles })
        {
            // Both turbo objects get the same particle component and the CarTurboParticle tag.
            turbo.AddComponent<ParticleSystem>().tag = "CarTurboParticle";
        }
        script.breakingObject = Obj("BrakeGlow" + id, model.transform);
    }

    static TapToPlayScript ScoreAndMenus(GameObject camera, DriveScript car, Transform canvas)
    {
        // ScoreScript and LostMenuScript are added to the camera object rather than to objects of
        // their own.
        ScoreScript score = camera.AddComponent<ScoreScript>();
        score.bestScoreText = Label("BestScore", canvas);
        score.scoreObject = Label("Score", canvas).gameObject;
        GameObject adding = Label("AddingScore", canvas).gameObject;
        // The animator gets a FreeToAdd event on its "enabled" clip at 1, on the same object as
        // AddingScoreUIScript.
        adding.AddComponent<Animator>().AddClipEvent("enabled", "FreeToAdd", 1f);
        adding.AddComponent<AddingScoreUIScript>();
        score.addingScoreObject = adding;
        score.secsBetweenFullSpeeds = 5f;
        score.carDestroyedScore = 15f;
        score.nearMissScore = 10f;
        score.dangerousRideScore = 20f;
        score.superRecuperationScore = 20f;
        score.perfectChargeScore = 15f;
        score.insaneModeScore = 10f;
        score.perfectStopScore = 25f;
        score.fullSpeedScore = 10f;
        // The value and bonus labels are children of one container, so activating or deactivating
        // the container in Unity covers both.
        GameObject multiplier = Ui("Multiplier", canvas);
        score.multiplierParentObject = multiplier;
        score.multiplierValueText = Label("MultiplierValue", multiplier.transform);
        score.multiplierBonusTextObject = Label("MultiplierBonus", multiplier.transform, "BONUS").gameObject;
        GameObject popup = Engine.Prefab("ScorePopup");
        popup.AddComponent<TextMesh>();
        popup.AddComponent<MeshRenderer>();
        popup.AddComponent<ScoreTextScript>().lifeTime = 1f;
        score.scoreAddTextObject = popup;

        LostMenuScript lost = camera.AddComponent<LostMenuScript>();
        lost.levelBlacker = Blacker(canvas);

        // LostMenu gets no children here; the car's lost-screen labels are parented to the win
        // menu's transform, alongside the win and try-again titles and the three buttons.
        car.lostMenu = Hidden(Ui("LostMenu", canvas));
        TapToPlayScript tap = Obj("TapToPlayManager").AddComponent<TapToPlayScript>();
        tap.screen = Ui("TapToPlayScreen", canvas);
        Button("TapToPlay", tap.screen.transform, tap.TapToPlay, "TAP TO PLAY");
        tap.winMenu = Hidden(Ui("WinMenu", canvas));
        Transform endMenu = tap.winMenu.transform;
        car.lostScreenMainText = Label("LostTitle", endMenu, "Game over");
        car.lostCauseOfDeathText = Label("CauseOfDeath", endMenu);
        car.lostScoreObject = Label("LostScore", endMenu).gameObject;
        car.lostHighScoreObject = Label("LostBest", endMenu).gameObject;
        car.lostNewBestObject = Hidden(Label("NewBest", endMenu, "NEW BEST!").gameObject);
        tap.winForm = Label("WinTitle", tap.winMenu.transform, "LEVEL COMPLETE").gameObject;
        tap.lostForm = Label("TryAgainTitle", tap.winMenu.transform, "TRY AGAIN").gameObject;
        Button("Restart", tap.winMenu.transform, lost.RestartLevel, "AGAIN");
        // Menu and Shop both go through LoadLevel with the scene names "menuNew" and "shop"; Again
        // calls RestartLevel instead.
        Button("ToMenu", tap.winMenu.transform, () => lost.LoadLevel("menuNew"), "MENU");
        Button("ToShop", tap.winMenu.transform, () => lost.LoadLevel("shop"), "SHOP");

        UnityAdsScript ads = Obj("Ads").AddComponent<UnityAdsScript>();
        // This must follow the TapToPlay button's creation: GetComponentInChildren returns the
        // first Button under the screen, which is that one.
        ads.tapToPlayButton = tap.screen.GetComponentInChildren<Button>();
        ads.receiveRewardButton = Hidden(Ui("ReceiveReward", canvas)).AddComponent<Button>();
        car.reviveBtnObject = Hidden(Button("Revive", canvas, ads.ShowReviveAd, "REVIVE").gameObject);
        // The fill image starts empty, at fillAmount 0.
        Ui("ReviveFill", car.reviveBtnObject.transform).AddComponent<Image>().fillAmount = 0f;
        // SetAsFirstSibling moves the button's second child to index 0; Unity UI draws siblings in
        // order, so index 0 is drawn beneath the rest.
        car.reviveBtnObject.transform.GetChild(1).SetAsFirstSibling();
        Button noThanks = Button("NoThanks", car.reviveBtnObject.transform, car.ReviveVideoDismiss);
        // Passing true lets GetComponentInChildren search inactive children as well; the text is
        // set and then disabled, so it stays hidden until its component is enabled again.
        car.noThanksText = noThanks.GetComponentInChildren<Text>(true);
        car.noThanksText.text = "No thanks";
        car.noThanksText.enabled = false;
        Obj("Singleton").AddComponent<SingletonScript>();
        return tap;
    }

    static void Hud(DriveScript car, Transform canvas)
    {
        car.metersPassedObject = Label("Meters", canvas).gameObject;
        car.coinsTextObject = Label("RunCoins", canvas).gameObject;
        car.energyTextObject = Label("Energy", canvas).gameObject;
        car.energySliderObject = Ui("EnergySlider", canvas);
        car.energySliderObject.AddComponent<Slider>();
        car.energySliderFillObject = Ui("EnergyFill", car.energySliderObject.transform);
        car.energySliderFillObject.AddComponent<Image>().type = Image.Type.Sliced;
        car.carSpeedTextObject = Label("Kmh", canvas).gameObject;
        BonusFillScript bonus = Obj("BonusFill").AddComponent<BonusFillScript>();
        bonus.fillOnHit = 0.2f;
        bonus.imgFill = Ui("NitroBar", canvas).AddComponent<Image>();
        // The battery is parented to the car, not to the canvas, at 1.5 up and 1.5 along the car's
        // local x, so it follows the car.
        bonus.battery = Hidden(Obj("NitroBattery", car.transform));
        bonus.battery.transform.localPosition = new Vector3(1.5f, 1.5f, 0f);
        bonus.batteryFill = Obj("NitroBatteryFill", bonus.battery.transform).AddComponent<SpriteRenderer>();
        car.carSpeedBar = Ui("SpeedBar", canvas);
        car.carRecupBar = Ui("RecupBar", canvas);
        car.carPedalUI = Ui("PedalBar", canvas);
        foreach (GameObject bar in new[] { car.carSpeedBar, car.carRecupBar, car.carPedalUI })
        {
            bar.AddComponent<Image>().fillAmount = 0f;
        }
        car.turboImageAnimator = Ui("TurboImage", canvas).AddComponent<Animator>();
        car.checkpointPanel = Ui("CheckpointPanel", canvas);
        car.checkpointPanel.AddComponent<Animator>();
        // Only the panel is stored on the car; its text label is reached through the panel's
        // hierarchy.
        Label("CheckpointText", car.checkpointPanel.transform);
        car.notDrivingPanel = Ui("NotDrivingPanel", canvas);
        car.notDrivingPanel.AddComponent<Animator>();
        car.tutorialPanelObject = Hidden(Ui("TutorialPanel", canvas));
    }

    static GenerateRoadScript Road(DriveScript car, Transform canvas)
    {
        // The generator is a child of the car, so it moves with the car's transform.
        GenerateRoadScript road = Obj("RoadGenerator", car.transform).AddComponent<GenerateRoadScript>();
        road.levelsToNextRegion = 3;
        road.nextRegionSign = Hidden(Ui("NextRegionSign", canvas));
        Label("NextRegionText", road.nextRegionSign.transform);
        road.finishObject = Finish();
        // Both regions share this one traffic array; the van's speed range is 5 to 7 and the
        // hatch's 6 to 8.
        GameObject[] traffic = { EnemyCar("Van", 5f, 7f), EnemyCar("Hatch", 6f, 8f) };
        // Hills gets OrderNumber 0 and no junctions, so three blocks; City gets 1 and adds a
        // crossroad and a two-sided block, so five.
        road.regions = new[] { Region("Hills", 0f, false, traffic), Region("City", 1f, true, traffic) };

        // The start blocks spawn no enemies; StartBlock0 is moved to x 30, so its ground covers x
        // 0 to 30, behind a car that faces negative x.
        Block(Obj("StartBlock0"), traffic, false, false).transform.position = new Vector3(BlockLength, 0f, 0f);
        GameObject start = Block(Obj("StartBlock1"), traffic, false, false);
        // The green lane is placed at local zero inside StartBlock1, overriding the -15 x that
        // GreenLane gives the prefab.
        Object.Instantiate(GreenLane(), start.transform).transform.localPosition = Vector3.zero;
        // The start pickups lie ahead of the car along negative x: coin at -20 in the car's own
        // lane, powerup at -45 and oil at -70 in the lane at 1.75.
        Object.Instantiate(Oil(), new Vector3(-70f, 0f, 1.75f), Quaternion.identity);
        Object.Instantiate(Coin(), new Vector3(-20f, 0f, -1.75f), Quaternion.identity);
        Object.Instantiate(PowerupPickup(), new Vector3(-45f, 0f, 1.75f), Quaternion.identity);

        GenerateSignsScript signs = Obj("Signs").AddComponent<GenerateSignsScript>();
        signs.signMeters = 100;
        signs.signY = 3f;
        // z 9 places the signs one unit past the ground's edge at 8 (half of its 16 depth).
        signs.signZ = 9f;
        signs.signPrefab = Engine.Prefab("DistanceSign");
        signs.signPrefab.AddComponent<TextMesh>();
        signs.signPrefab.AddComponent<MeshRenderer>();
        ChangeSignColorScript color = signs.signPrefab.AddComponent<ChangeSignColorScript>();
        color.fontColor = Color.white;
        color.fogColor = Color.grey;
        color.distance = 150f;
        color.showingDistance = 50f;
        return road;
    }

    static BlocksRegion Region(string name, float order, bool junctions, GameObject[] traffic)
    {
        // Each region starts with one Plain and two Green blocks, all spawning enemies; the Green
        // prefab is requested twice, giving two list entries.
        List<GameObject> blocks = new List<GameObject> { Block(Engine.Prefab(name + "Plain"), traffic, true, false), Block(Engine.Prefab(name + "Green"), traffic, true, true), Block(Engine.Prefab(name + "Green"), traffic, true, true) };
        if (junctions)
        {
            blocks.Add(Crossroad(name + "Crossroad"));
            blocks.Add(TwoSided(name + "TwoSided"));
        }
        // order passes through as OrderNumber, 0 for Hills and 1 for City as Road calls it.
        return new BlocksRegion { Name = name, Enabled = true, OrderNumber = order, Blocks = blocks.ToArray() };
    }

    /// <summary>
    /// Turns block into a standard road block: tagged Road on the ground layer, with a 30 by 1 by
    /// 16 ground box whose top is at y 0 and which spans x -30 to 0, an entry trigger, an enemy
    /// spawner and a construction area.
    /// </summary>
    static GameObject Block(GameObject block, GameObject[] traffic, bool enemies, bool green)
    {
        block.tag = "Road";
        block.layer = GroundLayer;
        BoxCollider ground = block.AddComponent<BoxCollider>();
        ground.center = new Vector3(-BlockLength / 2f, -0.5f, 0f);
        ground.size = new Vector3(BlockLength, 1f, 16f);
        block.AddComponent<BlokInfoScript>().length = BlockLength;
        // The entry trigger is 0.5 thick at the block's origin, 4 tall and 16 wide, matching the
        // ground's depth.
        Trigger(Obj("RoadEnter", block.transform), "RoadEnterTrigger", new Vector3(0.5f, 4f, 16f));
        SpawnEnemiesOnRoadScript spawner = block.AddComponent<SpawnEnemiesOnRoadScript>();
        // The caller decides spawning: false for the two start blocks, true for every region
        // block; each block spawns one car picked from the shared traffic array.
        spawner.spawnEnemies = enemies;
        spawner.enemyCount = 1;
        spawner.enemies = traffic;
        // Only the Green blocks get a SpawnGreenLineScript, each holding a green lane prefab built
        // by its own GreenLane call.
        if (green)
        {
            block.AddComponent<SpawnGreenLineScript>().greenLinePrefab = GreenLane();
        }
        GameObject area = Obj("ConstructionArea", block.transform);
        // The construction area sits at x -15, the block's middle, with a 1 by 3 by 3 trigger; the
        // script gets a 0.2 chance and lengths from 10 to 20.
        area.transform.localPosition = new Vector3(-BlockLength / 2f, 0f, 0f);
        Trigger(area, "ConstructionArea", new Vector3(1f, 3f, 3f));
        ConstructionAreaScript construction = area.AddComponent<ConstructionAreaScript>();
        construction.areaChance = 0.2f;
        construction.minLength = 10f;
        construction.maxLength = 20f;
        construction.lengthDivider = 1f;
        return block;
    }

    /// <summary>
    /// A block with a cross street at its middle: its ground reaches along the street, its lights
    /// face the player, and its two triggers mark where cross traffic waits on either side.
    /// </summary>
    static GameObject Crossroad(string name)
    {
        GameObject block = Engine.Prefab(name);
        block.tag = "Road";
        block.layer = GroundLayer;
        BoxCollider ground = block.AddComponent<BoxCollider>();
        ground.center = new Vector3(-BlockLength / 2f, -0.5f, 0f);
        // The ground is 90 deep instead of 16, covering z from -45 to 45, beyond the cross
        // traffic's range of -40 to 40 set by minZ and maxZ.
        ground.size = new Vector3(BlockLength, 1f, 90f);
        block.AddComponent<BlokInfoScript>().length = BlockLength;
        Trigger(Obj("RoadEnter", block.transform), "RoadEnterTrigger", new Vector3(0.5f, 4f, 16f));
        // Entry and exit triggers share size and x position and differ only in centre z: -2.5
        // covers z -12 to 7 and 2.5 covers z -7 to 12, so they overlap from -7 to 7; the centre y
        // of 1.5 equals the one Trigger already set for height 3.
        BoxCollider entry = Trigger(Obj("CrossroadEntry", block.transform), "CrossroadTrigger", new Vector3(14f, 3f, 19f));
        entry.center = new Vector3(0f, 1.5f, -2.5f);
        entry.transform.localPosition = new Vector3(-BlockLength / 2f, 0f, 0f);
        BoxCollider exit = Trigger(Obj("CrossroadExit", block.transform), "CrossroadTriggerExit", new Vector3(14f, 3f, 19f));
        exit.center = new Vector3(0f, 1.5f, 2.5f);
        exit.transform.localPosition = new Vector3(-BlockLength / 2f, 0f, 0f);
        CrossroadScript crossroad = block.AddComponent<CrossroadScript>();
        crossroad.spawnCars = true;
        crossroad.minCarsCount = 2;
        crossroad.maxCarsCount = 4;
        crossroad.minLightTime = 3f;
        crossroad.maxLightTime = 5f;
        crossroad.overallStopTime = 1f;
        crossroad.minZ = -40f;
        crossroad.maxZ = 40f;
        crossroad.carsDistance = 8f;
        // lineCount and lineSize match the DriveScript's four lanes of 3.5.
        crossroad.lineCount = 4;
        crossroad.lineSize = 3.5f;
        crossroad.enemies = new[] { CrossroadCar("CrossVan"), CrossroadCar("CrossHatch") };
        crossroad.greenLights = new[] { Obj("GreenLight", block.transform) };
        crossroad.redLights = new[] { Obj("RedLight", block.transform) };
        return block;
    }

    /// <summary>
    /// A long block where a side street joins from negative z: its cars turn round the corner
    /// (OpposingCarScript's crossroadCenter) into the lanes 0 and 1 against the player.
    /// </summary>
    static GameObject TwoSided(string name)
    {
        // 75 is 2.5 standard blocks, so this block's colliders and BlokInfoScript use this length
        // instead of BlockLength.
        const float length = 75f;
        GameObject block = Engine.Prefab(name);
        block.tag = "Road";
        block.layer = GroundLayer;
        BoxCollider ground = block.AddComponent<BoxCollider>();
        // The ground spans x -75 to 0 and z -68 to 8: the road's +8 edge stays, and the box
        // reaches 60 further toward negative z to cover the side street.
        ground.center = new Vector3(-length / 2f, -0.5f, -30f);
        ground.size = new Vector3(length, 1f, 76f);
        BlokInfoScript info = block.AddComponent<BlokInfoScript>();
        info.length = length;
        info.twoSidedRoad = true;
        Trigger(Obj("RoadEnter", block.transform), "RoadEnterTrigger", new Vector3(0.5f, 4f, 16f));
        // The side-street trigger uses the CrossroadTrigger tag; at z -14 with depth 6 it covers z
        // -17 to -11, outside the lanes' 14-unit width around z 0.
        BoxCollider stopLine = Trigger(Obj("SideStreetStop", block.transform), "CrossroadTrigger", new Vector3(8f, 3f, 6f));
        stopLine.transform.localPosition = new Vector3(-34f, 0f, -14f);
        // Only light timing and lane settings are set here; spawnCars, car counts, z range,
        // spacing and enemies are left at their defaults, unlike in Crossroad.
        CrossroadScript lights = block.AddComponent<CrossroadScript>();
        lights.minLightTime = 3f;
        lights.maxLightTime = 5f;
        lights.overallStopTime = 1f;
        lights.lineCount = 4;
        lights.lineSize = 3.5f;
        lights.greenLights = new[] { Obj("GreenLight", block.transform) };
        lights.redLights = new[] { Obj("RedLight", block.transform) };
        OpposingCarSpawnerScript spawner = block.AddComponent<OpposingCarSpawnerScript>();
        // Opposing cars start at z -50, inside the ground's far edge at -68.
        spawner.spawnZ = -50f;
        spawner.prefabs = new[] { OpposingCar("OncomingVan") };
        return block;
    }

    static GameObject OpposingCar(string name)
    {
        // Starts from a crossroad car, then replaces its CrossroadCar tag with OpposingCar and
        // adds an EnemyCarScript with its own speed range of 5 to 7.
        GameObject car = CrossroadCar(name);
        car.tag = "OpposingCar";
        EnemyCarScript traffic = car.AddComponent<EnemyCarScript>();
        traffic.minSpeed = 5f;
        traffic.maxSpeed = 7f;
        traffic.changeLineSpeed = 3f;
        traffic.avoidCarsOffset = 2.5f;
        traffic.avoidCarsDistance = 8f;
        traffic.carDetectionLength = 5f;
        // Sets line to 2 on the CrossroadCarScript that CrossroadCar added; CrossroadCar itself
        // does not set line.
        car.GetComponent<CrossroadCarScript>().line = 2;
        car.AddComponent<OpposingCarScript>();
        // Like the road traffic, these cars get a DisableBehindPlayerScript at 60.
        car.AddComponent<DisableBehindPlayerScript>().metersBehindPlayer = 60f;
        return car;
    }

    /// <summary>
    /// A kinematic car of mass 1000 with the standard 2 by 1.4 by 4 box; its CrossroadCarScript
    /// gets speeds 4 to 8 and the same four lanes of 3.5 as the DriveScript, and gravity is left at
    /// its default.
    /// </summary>
    static GameObject CrossroadCar(string name)
    {
        GameObject car = Engine.Prefab(name, typeof(Rigidbody), typeof(Animator));
        car.tag = "CrossroadCar";
        car.layer = CarLayer;
        car.GetComponent<Rigidbody>().isKinematic = true;
        car.GetComponent<Rigidbody>().mass = 1000f;
        BoxCollider body = car.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 0.7f, 0f);
        body.size = new Vector3(2f, 1.4f, 4f);
        CrossroadCarScript script = car.AddComponent<CrossroadCarScript>();
        script.minSpeed = 4f;
        script.maxSpeed = 8f;
        script.changeLineSpeed = 3f;
        script.avoidCarsDistance = 6f;
        script.avoidCarsOffset = 2.5f;
        script.carDetectionLength = 5f;
        script.lineSize = 3.5f;
        script.lineCount = 4;
        Obj(name + "Wheel", car.transform, typeof(WheelSpinScript));
        return car;
    }

    /// <summary>
    /// Road traffic: the speed range comes from the caller, gravity is switched off explicitly and
    /// avoidance values match the opposing cars'.
    /// </summary>
    static GameObject EnemyCar(string name, float minSpeed, float maxSpeed)
    {
        GameObject car = Engine.Prefab(name, typeof(Rigidbody));
        car.tag = "EnemyCar";
        car.layer = CarLayer;
        Rigidbody rb = car.GetComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.mass = 1000f;
        BoxCollider body = car.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 0.7f, 0f);
        body.size = new Vector3(2f, 1.4f, 4f);
        EnemyCarScript script = car.AddComponent<EnemyCarScript>();
        script.minSpeed = minSpeed;
        script.maxSpeed = maxSpeed;
        script.changeLineSpeed = 3f;
        script.avoidCarsOffset = 2.5f;
        script.avoidCarsDistance = 8f;
        script.carDetectionLength = 5f;
        car.AddComponent<DisableBehindPlayerScript>().metersBehindPlayer = 60f;
        // The detector is a 2 by 1 by 1 trigger child standing on the car's origin, its tag reset
        // to Untagged by Trigger.
        Trigger(Obj("CarDetector", car.transform, typeof(CarDetectorScript)), "Untagged", new Vector3(2f, 1f, 1f));
        Obj(name + "Wheel", car.transform, typeof(WheelSpinScript));
        return car;
    }

    /// <summary>
    /// Tags go, adds a trigger box of the given size and raises its centre by half the height so
    /// the box stands on the object's origin: size (0.5, 4, 16) gives centre y 2, bottom 0, top 4.
    /// Callers that set centre afterwards, as the crossroad triggers do, replace this value.
    /// </summary>
    static BoxCollider Trigger(GameObject go, string tag, Vector3 size)
    {
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        box.center = new Vector3(0f, size.y / 2f, 0f);
        return box;
    }

    static GameObject GreenLane()
    {
        GameObject lane = Engine.Prefab("GreenLane");
        lane.layer = GroundLayer;
        // The prefab keeps local x -15, the middle of a standard block; Road's start-block copy
        // resets it to zero.
        lane.transform.localPosition = new Vector3(-BlockLength / 2f, 0f, 0f);
        // The lane object itself is the GreenArea trigger, 1 long and 3 wide.
        Trigger(lane, "GreenArea", new Vector3(1f, 0.2f, 3f));
        GreenLineScript script = lane.AddComponent<GreenLineScript>();
        script.greenLineChance = 1f;
        script.lengthDivider = 1f;
        // The thin enter and leave triggers sit at x 0.45 and -0.45, just inside the area's ends
        // at 0.5 and -0.5; a car moving toward negative x meets GreenEnter first.
        Trigger(Obj("GreenEnter", lane.transform), "GreenTriggerEnter", new Vector3(0.05f, 3f, 3f)).transform.localPosition = new Vector3(0.45f, 0f, 0f);
        Trigger(Obj("GreenLeave", lane.transform), "GreenTriggerLeave", new Vector3(0.05f, 3f, 3f)).transform.localPosition = new Vector3(-0.45f, 0f, 0f);
        BonusGateScript[] gates = new BonusGateScript[3];
        for (int i = 0; i < gates.Length; i++)
        {
            GameObject gate = Obj("BonusGate", lane.transform);
            // 0.25 - 0.25 × i gives x 0.25, 0 and -0.25 for i = 0, 1 and 2, evenly spaced between
            // the enter and leave triggers.
            gate.transform.localPosition = new Vector3(0.25f - 0.25f * i, 0f, 0f);
            Trigger(gate, "Untagged", new Vector3(0.05f, 3f, 3f));
            gates[i] = gate.AddComponent<BonusGateScript>();
            // Each gate base has its own kinematic Rigidbody, 0.02 behind its gate, with a low
            // 0.5-high trigger.
            GameObject gateBase = Obj("GateBase", gate.transform, typeof(Rigidbody));
            gateBase.transform.localPosition = new Vector3(-0.02f, 0f, 0f);
            gateBase.GetComponent<Rigidbody>().isKinematic = true;
            Trigger(gateBase, "Untagged", new Vector3(0.05f, 0.5f, 3f));
            BonusGateBottomScript bottom = gateBase.AddComponent<BonusGateBottomScript>();
            // Serialized is handed the field names _bonusGateScript and _myRigidbody with this
            // gate's script and the base's Rigidbody.
            Serialized(bottom, "_bonusGateScript", gates[i]);
            Serialized(bottom, "_myRigidbody", gateBase.GetComponent<Rigidbody>());
            GameObject post = Obj("GateSignPost", gate.transform);
            // The sign post stands 3 up and at z 2, half a unit past the lane's 1.5 half-width.
            post.transform.localPosition = new Vector3(0f, 3f, 2f);
            Obj("GateSign", post.transform, typeof(TextMesh), typeof(BrankaInfoScript));
        }
        // The array is passed after the loop, once all three gates exist.
        Serialized(script, "_bonusGates", gates);
        return lane;
    }

    static GameObject Coin()
    {
        GameObject coin = Engine.Prefab("Coin", typeof(MeshRenderer));
        // A unit trigger tagged Coin, centred 0.5 up by Trigger.
        Trigger(coin, "Coin", Vector3.one);
        CoinScript spin = coin.AddComponent<CoinScript>();
        spin.rotSpeed = 180f;
        spin.floatSpeed = 1f;
        spin.floatMaxY = 0.5f;
        OnroadObjectsScript chain = coin.AddComponent<OnroadObjectsScript>();
        // Each pickup's OnroadObjectsScript names its own prefab; density falls with spawn order:
        // coin 0.5 at order 1, powerup 0.2 at 2, oil 0.1 at 3.
        chain.prefab = coin;
        chain.myName = "Coin";
        chain.density = 0.5f;
        chain.orderInSpawn = 1;
        // Coins and powerup pickups set noCrossroad; oil does not.
        chain.noCrossroad = true;
        // Left at the script's default distance, unlike the cars' 60.
        coin.AddComponent<DisableBehindPlayerScript>();
        coin.AddComponent<PulledByMagnetScript>().speed = 10f;
        return coin;
    }

    static GameObject PowerupPickup()
    {
        GameObject pickup = Engine.Prefab("PowerupPickup");
        Trigger(pickup, "Untagged", new Vector3(1.5f, 1.5f, 1.5f));
        PowerupScript powerup = pickup.AddComponent<PowerupScript>();
        // names, prefabs and offsets are parallel arrays sized from names: index 0 pairs "shield"
        // with Pickup_shield and offset (0, 1, 0), through index 3 for "hack", so adding a name
        // adds its prefab and offset.
        powerup.names = new[] { "shield", "energy", "magnet", "hack" };
        powerup.prefabs = new GameObject[powerup.names.Length];
        powerup.offsets = new Vector3[powerup.names.Length];
        for (int i = 0; i < powerup.names.Length; i++)
        {
            powerup.prefabs[i] = Engine.Prefab("Pickup_" + powerup.names[i], typeof(MeshRenderer));
            powerup.offsets[i] = new Vector3(0f, 1f, 0f);
        }
        OnroadObjectsScript chain = pickup.AddComponent<OnroadObjectsScript>();
        chain.prefab = pickup;
        chain.myName = "Powerup";
        chain.density = 0.2f;
        chain.orderInSpawn = 2;
        chain.noCrossroad = true;
        pickup.AddComponent<DisableBehindPlayerScript>();
        return pickup;
    }

    static GameObject Oil()
    {
        GameObject oil = Engine.Prefab("Oil");
        // 3 long, 0.4 high and 2.5 wide, narrower than one 3.5 lane.
        Trigger(oil, "Oil", new Vector3(3f, 0.4f, 2.5f));
        oil.AddComponent<MeshRenderer>();
        OnroadObjectsScript chain = oil.AddComponent<OnroadObjectsScript>();
        chain.prefab = oil;
        chain.myName = "Oil";
        chain.density = 0.1f;
        chain.orderInSpawn = 3;
        oil.AddComponent<DisableBehindPlayerScript>();
        return oil;
    }

    /// <summary>
    /// Builds the finish prefab: a CheckpointScript with delay 0.5, a FinishLine at x 25, four
    /// cannons each with a fire ParticleSystem, two fireworks, and a Checkpoint trigger at x 26,
    /// one unit from the line and 16 wide like the road.
    /// </summary>
    static GameObject Finish()
    {
        GameObject finish = Engine.Prefab("Finish");
        CheckpointScript checkpoint = finish.AddComponent<CheckpointScript>();
        checkpoint.delay = 0.5f;
        checkpoint.checkpoint = Obj("FinishLine", finish.transform);
        checkpoint.checkpoint.transform.localPosition = new Vector3(25f, 0f, 0f);
        checkpoint.cannons = new GameObject[4];
        for (int i = 0; i < checkpoint.cannons.Length; i++)
        {
            checkpoint.cannons[i] = Obj("Cannon" + i, finish.transform);
            Obj("CannonFire" + i, checkpoint.cannons[i].transform, typeof(ParticleSystem));
        }
        checkpoint.fireworks = new[] { Obj("Firework0", finish.transform, typeof(ParticleSystem)), Obj("Firework1", finish.transform, typeof(ParticleSystem)) };
        Trigger(Obj("CheckpointTrigger", finish.transform), "Checkpoint", new Vector3(1f, 4f, 16f)).transform.localPosition = new Vector3(26f, 0f, 0f);
        return finish;
    }
}
