/*
 * Drives the player's car: it turns keyboard, touch and mouse input, plus the ground under the
 * car, into pedal, brake, nitro and lane state. Each frame, Update runs the speed, lane, pitch,
 * score, energy and HUD steps in that order, and FixedUpdate copies the resulting vel onto the
 * Rigidbody. Trigger and collision callbacks change shared flags such as onOil, isInConstruction
 * and outsideSpeedMultiplier, and can end the run through GameOver or LevelComplete. Awake may
 * load car stats from PlayerPrefs, then Start turns km/h values into m/s and caches components.
 * Driving input only takes effect after StartGame sets startedDriving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;

public class DriveScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake only while still null, so the first car to wake keeps it.
    /// </summary>
    public static DriveScript instance;
    /// <summary>
    /// When true, Awake replaces the speed, battery, recuperation, insane-mode and lane-change
    /// values set in the Inspector with saved shop stats.
    /// </summary>
    public bool loadFromShop;
    [Header("Car movement")]
    [Tooltip("Car's max speed in km/h")]
    public float carMaxSpeed;
    /// <summary>
    /// Kept in km/h; ManageVelocity converts it to carNotOnLineSpeed every frame.
    /// </summary>
    public float carNotOnLineKmhSpeed;
    /// <summary>
    /// In m/s, this is the lowest nowSpeed may reach, and it is also added to the speed ceiling.
    /// </summary>
    public float carNotOnLineSpeed;
    [HideInInspector]
    public float totalMaxSpeed;
    /// <summary>
    /// maxSpeed is half of totalMaxSpeed; the other half comes from accelerationNow. nowMaxSpeed is
    /// the smoothed pedal-driven target.
    /// </summary>
    float maxSpeed, nowMaxSpeed;
    public float nowSpeed;
    float nowSpeedLast = 0f;
    float maxSpeedMultiplier;
    public float nitroMultiplier = 1.4f;
    public float nitroTime = 6f;
    /// <summary>
    /// Set to 1 + amount by StartNitro, so a 0.5 nitro multiplies the nitro speed by 1.5 more.
    /// </summary>
    float nitroAmountMultiplier = 1f;

    [HideInInspector]
    public float outsideSpeedMultiplier = 1f;

    [Tooltip("The higher the value, the faster the car accelerates.")]
    public float accelerationSpeed = 0.05f;
    /// <summary>
    /// Extra speed term, kept between 0 and maxSpeed, that builds while the pedal is held and
    /// decays otherwise.
    /// </summary>
    float accelerationNow = 0f;
    public float slowingSpeed;
    public float slowingAtRecuperation;
    public float slowingUphill = 1f;
    public float brakingStrength = 15f;
    public bool harderBrakingType;
    public Vector3 vel;
    public bool allowCrashCar;
    [Space()]
    [Range(0f, 1f)]
    public float pedalPercent;

    public bool allowInstantPedal = true;
    /// <summary>
    /// Seconds for the pedal to fill while nitro is active; a positive saved insane-mode stat
    /// replaces it.
    /// </summary>
    float timeToInsane = 0.5f;
    public float pedalToMaxSec;
    public float pedalToZeroSec;
    [HideInInspector]
    public bool pedalUp;
    public bool instantPedal;
    [HideInInspector]
    public bool instantPedalLast;
    [Space()]
    public bool allowRecuperation = true;
    [Range(0f, 1f)]
    public float recuperationPercent;
    public float recuperationToMaxSec;
    [Tooltip("Recuperated energy per second at full recuperation")]
    public float recuperationPerSecond;
    [Space()]
    public GameObject crashCar;
    /// <summary>
    /// Seconds of standing still before the warning panel shows; notDrivingCrashTime is the delay
    /// before a crash car spawns.
    /// </summary>
    public float notDrivingCautionTime;
    public float notDrivingCrashTime;
    float notDrivingTimeNow = 0f;
    public bool startedDriving;
    public bool hasUsedTurbo;
    bool hasUsedBraking;
    bool isAtCrossroad;
    GameObject myCrashCar;
    bool slowingDown;
    bool slowingDownLast;
    [Space()]
    public float oilSideSpeed;
    [HideInInspector]
    public bool onOil = false;
    /// <summary>
    /// Lateral distance moved last frame, reused as the slide direction once on oil.
    /// </summary>
    float sideZMove;
    [Space()]
    public float constructionCarPerformance;
    public float constructionEnergyLoss;
    public bool isInConstruction;
    [Header("Offsetting Y")]
    public float offsetFromRay;
    [Tooltip("Speed of adjusting the car's Y to the road.")]
    public float offsettingYSpeed = 0.05f;
    [Header("Line changing")]
    public float touchLineMultiplier = 1f;
    /// <summary>
    /// -1 means no drag baseline yet, so the next touch or mouse sample only sets the baseline.
    /// </summary>
    float lastTPos = -1;
    /// <summary>
    /// Fractional lane position from dragging, clamped to 0..lineCount-1; the car's z eases toward
    /// the lane it maps to.
    /// </summary>
    public float touchLine;
    public int line = 0;
    public int lineCount = 0;
    public float lineSize = 1.5f;
    /// <summary>
    /// Leaving the band -maxZ..maxZ on z ends the run with "Stay on the road.".
    /// </summary>
    public float maxZ;
    [Tooltip("The speed of changing the line.")]
    public float changeLineSpeed = 0.05f;
    [HideInInspector]
    public bool changingLine;
    [Header("Adjusting degrees")]
    public bool setDeg;
    [Tooltip("How fast should the car's rotation be adjusted to the road's rotation.")]
    public float adjustingSpeed = 0.05f;
    public float maxDeg;
    Vector3 defRot;
    [HideInInspector]
    public bool reviveVideoAvailable = true;
    /// <summary>
    /// Revive countdown from 1 to 0, using unscaled time at 0.2 per second, so the prompt lasts 5
    /// seconds.
    /// </summary>
    float timeToPlayRevive = 1f;
    [Header("Score")]
    public int checkpointMeters;
    [HideInInspector]
    public int lastCheckpoint;
    /// <summary>
    /// Saved distance from earlier runs; OnDestroy writes it back with lastCheckpoint added.
    /// </summary>
    float overallMetersCheckpoint;
    float metersPassed;
    public float scoreMultiplier;
    public GameObject lostMenu;
    [Space()]
    public bool showOverallCoins;
    int coins = 0;
    public bool allowCoinPickupEffect;
    public GameObject coinPickupParticle;
    [HideInInspector]
    public bool isFirstOnCrossroad, checkedForPerfectStop, perfectStopValid, fullSpeedValid;
    [HideInInspector]
    public float lastFullSpeed;
    [HideInInspector]
    public string causeOfDeath;
    float timeOfDeath;
    /// <summary>
    /// Highest rank already announced; the checkpoint panel raises it one step at a time.
    /// </summary>
    int notifiedLevel;
    [Header("Energy")]
    public float maxEnergy;
    public float myEnergy;
    public float energyLossAtFullSpeed;
    public float greenAreaAdd;
    [HideInInspector]
    public bool validPerfectCharge;
    public bool testingEnergyMode;
    [HideInInspector]
    public float totalAddedEnergy = 0f;
    /// <summary>
    /// Colour the energy text and fill lerp toward each frame; orange means nitro, red means low
    /// energy, green means charging.
    /// </summary>
    Color finalEnergyColor;
    float lastEnergyTurnOffColor;
    public ParticleSystem energyAddParticle;
    float recupTimeCheckpoint = 0f;
    /// <summary>
    /// Value of the energy-powerup check from last frame, used to catch the frames where it
    /// switches on or off.
    /// </summary>
    bool lastContainsEnergyPwr;
    WheelSpinScript[] myWheelScripts;
    [Header("UI")]
    public GameObject metersPassedObject;
    public GameObject coinsTextObject;
    public GameObject energyTextObject;
    public GameObject energySliderObject;
    public GameObject energySliderFillObject;
    public Sprite energySprite;
    Sprite defEnergySprite;
    Color defEnergyColor;
    public Text lostScreenMainText;
    public Text lostCauseOfDeathText;
    public Animator turboImageAnimator;
    public GameObject lostScoreObject;
    public GameObject lostHighScoreObject;
    public GameObject lostNewBestObject;
    public GameObject speedTextAboveCar;
    bool disablingTextAboveCar;
    bool enablingTextAboveCar;
    public GameObject carSpeedTextObject;
    public GameObject carSpeedBar;
    public float maxPedalBarValue;

    public GameObject carRecupBar;
    public float maxRecupBarValue;
    public GameObject carPedalUI;
    public GameObject checkpointPanel;
    public float checkpointTimeIn;
    public float checkpointTime;
    public GameObject notDrivingPanel;
    public GameObject tutorialPanelObject;
    bool tutorialsDisabled;
    bool canDisableTutorials;
    int activeTut;
    public MeshRenderer leftLightMesh, rightLightMesh;
    [HideInInspector]
    public bool gameOver;
    EnemyCarScript crashedCarScript;
    CrossroadCarScript crashedCrossroadCarScript;
    GameObject closestRoad;
    GameManagerScript gameManagerInstance;
    [HideInInspector]
    public bool crossroadRedOnStart;
    Rigidbody rb;
    Text metersPassedText, coinsText, energyText;
    Slider energySlider;
    Image energySliderFill;
    Text carSpeedText;
    TextMesh carEnergyText, speedTextAboveCarText;
    Image carSpeedBarImg, carRecupBarImg, carPedalImg;
    SwipeScript swipeScript;
    Animator anim, notDrivingAnim;
    bool showReviveVideo = false;
    public GameObject reviveBtnObject;
    public Text noThanksText;
    GameObject reviveEnemyCarToDestroy;
    Vector3 reviveEnemyCarToDestroyPos;
    [HideInInspector]
    public List<string> killedCars;
    public GameObject killerExplosionParticles;
    public ParticleSystem finishParticles;
    public bool gameWon;
    bool winMenuEnabled;
    private void Awake()
    {
        // Any later instance leaves instance pointing at the first.
        if (instance == null)
        {
            instance = this;
        }

        if (loadFromShop)
        {
            // Fallbacks of 70 km/h and 30 energy apply when nothing has been saved.
            carMaxSpeed = PlayerPrefs.GetFloat("CarStatsMaxSpeed", 70);
            maxEnergy = PlayerPrefs.GetFloat("CarStatsBattery", 30);
            recuperationPerSecond = PlayerPrefs.GetFloat("CarStatsRecuperation", -1f);
            // The -1 default means a car without a recuperation stat gets no recuperation at all.
            if (recuperationPerSecond <= 0)
            {
                allowRecuperation = false;
            }
            // Without insane mode, nitro from the gates still fills the pedal in timeToInsane.
            float insaneMode = PlayerPrefs.GetFloat("CarStatsInsaneMode", -1);
            // The saved value does two jobs: zero or less disables swipe nitro, and a positive
            // value becomes the pedal fill time.
            if (insaneMode <= 0)
            {
                allowInstantPedal = false;
            }
            else
            {
                timeToInsane = insaneMode;
            }
            changeLineSpeed = PlayerPrefs.GetFloat("CarStatsLineChangeSpeed", 5);
        }
    }
    // Use this for initialization
    void Start()
    {
        // Level values override the car's only when nonzero.
        if (LevelFillScript.instance.NowLevel().PlayerMaxSpeed != 0)
        {
            carMaxSpeed = LevelFillScript.instance.NowLevel().PlayerMaxSpeed;
        }
        if (LevelFillScript.instance.NowLevel().PerfectTotalTime != 0)
        {
            nitroTime = LevelFillScript.instance.NowLevel().PerfectTotalTime;
        }
        killedCars = new List<string>();
        notifiedLevel = PlayerPrefs.GetInt("Level");
        overallMetersCheckpoint = PlayerPrefs.GetFloat("OverallMetersCheckpoint");
        // For example, 72 km/h gives totalMaxSpeed 20 m/s and maxSpeed 10 m/s.
        totalMaxSpeed = carMaxSpeed / 3.6f;
        maxSpeed = totalMaxSpeed / 2f;
        defRot = transform.rotation.eulerAngles;
        // The revive prompt sets timeScale to 0, so a new scene starts from normal time.
        Time.timeScale = 1f;
        rb = GetComponent<Rigidbody>();
        // Lowering the centre of mass helps keep the body upright once physics takes over after a
        // crash.
        rb.centerOfMass = new Vector3(0, -0.5f, 0);
        if (showOverallCoins)
        {
            // With showOverallCoins the counter starts from the saved total; otherwise it counts
            // only this run's coins.
            coins = PlayerPrefs.GetInt("Coins");
        }
        metersPassedText = metersPassedObject.GetComponent<Text>();
        coinsText = coinsTextObject.GetComponent<Text>();
        coinsText.text = coins.ToString();
        energyText = energyTextObject.GetComponent<Text>();
        energySlider = energySliderObject.GetComponent<Slider>();
        energySliderFill = energySliderFillObject.GetComponent<Image>();
        defEnergySprite = energySliderFill.sprite;
        defEnergyColor = energyText.color;
        carSpeedText = carSpeedTextObject.GetComponent<Text>();
        speedTextAboveCarText = speedTextAboveCar.GetComponent<TextMesh>();
        carSpeedBarImg = carSpeedBar.GetComponent<Image>();
        carRecupBarImg = carRecupBar.GetComponent<Image>();
        carPedalImg = carPedalUI.GetComponent<Image>();
        swipeScript = GetComponent<SwipeScript>();
        anim = GetComponent<Animator>();
        notDrivingAnim = notDrivingPanel.GetComponent<Animator>();
        gameManagerInstance = GameManagerScript.instance;
        vel = Vector3.zero;
        closestRoad = gameManagerInstance.GetClosestRoad(transform.position);
        finalEnergyColor = defEnergyColor;
        outsideSpeedMultiplier = 1f;
        // Starts the drag position on the current lane so the car does not jump sideways on the
        // first frame.
        touchLine = line;
        carNotOnLineSpeed = carNotOnLineKmhSpeed / 3.6f;
        myWheelScripts = gameObject.GetComponentsInChildren<WheelSpinScript>();
    }
    void Update()
    {
        // isAtCrossroad only follows the trigger flag while a road is known; ManageNotDriving uses
        // it to pause the standstill timer.
        if (closestRoad)
        {
            isAtCrossroad = isFirstOnCrossroad;
        }
        // Manages velocity, gravity pulling, braking etc.
        if (!gameOver)
        {
            // Speed must be worked out before position and pitch so the same frame uses the new
            // vel.
            ManageVelocity();
            ManagePosition();
            ManageRotation();
        }
        // Score and UI still run after game over so the bars can drain and the final speed can
        // show.
        ManageScore();
        ManageOtherUI();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape reloads the "default" level at any time, including after game over.
            Camera.main.GetComponent<LostMenuScript>().LoadLevel("default");
        }
        // Only after Game Over
        if (gameOver)
        {
            ManageAfterGameOver();
        }
        if (showReviveVideo)
        {
            ManageReviveVideo();
        }
    }
    void ManageAfterGameOver()
    {
        // Runs one second after death, only once thanks to winMenuEnabled, and only while lostMenu
        // is set; LevelComplete clears lostMenu, so a won level never opens this menu here.
        if (Time.time - timeOfDeath > 1f && lostMenu && !winMenuEnabled)
        {
            PlayerPrefs.SetString("WinMenuShowOption", "lost");
            TapToPlayScript.instance.EnableWinMenu(true);
            winMenuEnabled = true;
            return;
        }
        // Stops other cars behind us
        if (crashedCarScript)
        {
            crashedCarScript.maxSpeed = 0f;
            crashedCarScript.minSpeed = 0f;
        }
        else if (crashedCrossroadCarScript)
        {
            crashedCrossroadCarScript.maxSpeed = 0f;
            crashedCrossroadCarScript.minSpeed = 0f;
        }
        else if (myCrashCar)
        {
            myCrashCar.GetComponent<CrashCarScript>().speed = 0f;
            myCrashCar.GetComponent<Animator>().SetBool("dead", true);
        }
    }
    void ManageVelocity()
    {
        // Once driving, the ground type sets the pedal every frame: held on GreenArea and released
        // elsewhere. A key press below therefore lasts only until the next frame's ground check.
        if (startedDriving)
        {
            if (!gameManagerInstance)
            {
                gameManagerInstance = GameManagerScript.instance;
            }
            string gType = gameManagerInstance.GetGroundType(transform.position);
            if (gType == "GreenArea")
            {
                Tap();
            }
            else
            {
                TapRelease();
            }
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            SwipedDown();
        }
        // Keypad0 and RightShift fire nitro.
        if (Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.RightShift))
        {
            SwipedUp();
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Tap();
        }
        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.Keypad0) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.RightShift))
        {
            TapRelease();
        }
        carNotOnLineSpeed = carNotOnLineKmhSpeed / 3.6f;
        // The target is maxSpeed * sqrt(pedalPercent). For example, maxSpeed 10 and pedal 0.25
        // give 5 m/s, so a light pedal already gives a large share of speed.
        nowMaxSpeed = Mathf.Lerp(nowMaxSpeed, Mathf.Sqrt(maxSpeed * maxSpeed * pedalPercent), 20f * Time.deltaTime);
        // Pedal held or nitro active, and not on oil: the car counts as driving, recuperation
        // fades out and the pedal fills.
        if ((pedalUp || instantPedal) && !onOil)
        {
            notDrivingTimeNow = 0f;
            recuperationPercent = Mathf.Lerp(recuperationPercent, 0f, Time.deltaTime * 12);
            if (recuperationPercent < 0.05f)
            {
                recuperationPercent = 0;
            }
            // With pedalToMaxSec 2, one second of holding adds 0.5 to the pedal; nitro fills it in
            // timeToInsane instead.
            pedalPercent += Time.deltaTime / (instantPedal ? timeToInsane : pedalToMaxSec);
            if (pedalPercent > 1f)
            {
                pedalPercent = 1f;
            }
            // Acceleration builds ten times faster under nitro and five times faster below 10 m/s,
            // so pulling away from a stop is quick.
            accelerationNow = Mathf.Lerp(accelerationNow, accelerationNow + maxSpeed * Time.deltaTime * accelerationSpeed * (instantPedal ? 10 : 1) * (nowSpeed < 10 ? 5 : 1), Time.deltaTime * 12);
            if (accelerationNow > maxSpeed)
            {
                accelerationNow = maxSpeed;
            }
        }
        else
        {
            if (!onOil)
            {
                // After a brake swipe (slowingDown), the pedal drops twice as fast until the next
                // Tap.
                pedalPercent -= Time.deltaTime / pedalToZeroSec * (slowingDown ? 2 : 1);
            }
            if (pedalPercent < 0f)
            {
                pedalPercent = 0f;
            }
            if (!onOil)
            {
                accelerationNow = Mathf.Lerp(accelerationNow, accelerationNow - maxSpeed * Time.deltaTime * slowingSpeed, 6 * Time.deltaTime);
            }
            // Recuperation only charges when the pedal is fully up and the car is still rolling
            // faster than 0.5 m/s.
            if (pedalPercent == 0f && nowSpeed > 0.5f && allowRecuperation)
            {
                recuperationPercent += Time.deltaTime / recuperationToMaxSec;
            }
        }
        if (accelerationNow < 0)
        {
            accelerationNow = 0;
        }
        slowingDownLast = slowingDown;
        // Speeding up without braking switches off the brake lights and path drawing that
        // SwipedDown switched on, except inside a construction area, which keeps its lights.
        if (nowSpeed > nowSpeedLast && !slowingDown && !isInConstruction)
        {
            GetComponent<PathDrawerScript>().drawPath = false;
            if (leftLightMesh)
            {
                leftLightMesh.enabled = false;
            }
            if (rightLightMesh)
            {
                rightLightMesh.enabled = false;
            }
        }
        nowSpeedLast = nowSpeed;
        instantPedalLast = instantPedal;
        if (isInConstruction)
        {
            CameraEffectsScript.instance.StartShake(0.2f);
        }
        float localMaxSpeed = 1f;
        maxSpeedMultiplier = Mathf.Lerp(maxSpeedMultiplier, localMaxSpeed, Time.deltaTime * 3f);
        // Nitro multiplies the target by nitroMultiplier * nitroAmountMultiplier, e.g. 1.4 * 1.5 =
        // 2.1 for a swipe nitro.
        float nitroM = instantPedal ? nitroMultiplier * nitroAmountMultiplier : 1f;
        nowSpeed = Mathf.Lerp(nowSpeed, nowMaxSpeed * localMaxSpeed * nitroM, (pedalUp ? accelerationSpeed * (nowSpeed < 10 ? 5 : 1) : slowingSpeed) * Time.deltaTime);
        // Result: ease toward the target, add accelerationNow, then clamp between
        // carNotOnLineSpeed and maxSpeed + accelerationNow + carNotOnLineSpeed. With maxSpeed 10,
        // accelerationNow 10 and a zero floor, the cap is 20, which is totalMaxSpeed.
        nowSpeed += accelerationNow * Time.deltaTime * 3;
        nowSpeed = nowSpeed > maxSpeed + accelerationNow + carNotOnLineSpeed ? maxSpeed + accelerationNow + carNotOnLineSpeed : nowSpeed;
        nowSpeed = nowSpeed < carNotOnLineSpeed ? carNotOnLineSpeed : nowSpeed;
        // On oil vel is zeroed and never refreshed below, so the Rigidbody stops moving forward
        // while ManagePosition slides the car sideways.
        if (onOil)
        {
            vel = Vector3.zero;
        }
        // Within 1 m/s of full speed counts as full speed for scoring.
        if (nowSpeed >= totalMaxSpeed - 1f)
        {
            ScoreScript.instance.CheckForFullSpeed();
        }
        // Dropping to 20 km/h or below marks fullSpeedValid true again.
        if (nowSpeed <= 20f / 3.6f)
        {
            fullSpeedValid = true;
        }
        foreach (WheelSpinScript wh in myWheelScripts)
        {
            if (startedDriving)
            {
                wh.mySpeed = nowSpeed * outsideSpeedMultiplier;
            }
        }
        if (!onOil)
        {
            // A lerp factor of 1 just sets vel to the car's forward direction times nowSpeed.
            vel = Vector3.Lerp(vel, transform.forward * nowSpeed, 1f);
        }
    }
    public void StartNitro(float amount)
    {
        // SwipedUp passes 0.5, giving multiplier 1.5 for 0.5 * nitroTime seconds. An amount of
        // exactly 1 starts no timer, so nitro lasts until something calls EndNitro.
        nitroAmountMultiplier = 1 + amount;
        instantPedal = true;
        // Cancelling first lets a new nitro restart the timer instead of being cut short by an
        // older one.
        CancelInvoke("EndNitro");
        CameraEffectsScript.instance.NitroChanged();
        foreach (PlayerCarModelScript x in GetComponentsInChildren<PlayerCarModelScript>())
        {
            x.NitroChange(instantPedal);
        }
        if (amount != 1)
        {
            Invoke("EndNitro", amount * nitroTime);
            BonusFillScript.instance.NewNitro(amount * nitroTime);
        }
        else
        {
            BonusFillScript.instance.NewNitro(0);
        }
    }
    public void EndNitro()
    {
        // Guarded so EndNitro can still run from RevivePlayer or a late Invoke when the bonus UI
        // is gone.
        if (BonusFillScript.instance)
        {
            BonusFillScript.instance.EndNitro();
        }
        instantPedal = false;
        CameraEffectsScript.instance.NitroChanged();
        foreach (PlayerCarModelScript x in GetComponentsInChildren<PlayerCarModelScript>())
        {
            x.NitroChange(instantPedal);
        }
    }
    void FixedUpdate()
    {
        // After game over this stops writing velocity, leaving the Rigidbody to the crash
        // explosion and gravity.
        if (!gameOver && rb && startedDriving)
        {
            rb.velocity = vel * outsideSpeedMultiplier;
        }
    }
    void TurnOffAnimations()
    {
        anim.SetBool("turnLeft", false);
        anim.SetBool("turnRight", false);
    }
    void ManagePosition()
    {
        Vector3 pos = transform.position;
        // Moving left & right
        if (Input.GetKeyDown(KeyCode.LeftArrow) && line > 0)
        {
            if (!onOil)
            {
                SwipedLeft();
                changingLine = true;
            }
            anim.SetBool("turnLeft", true);
            if (onOil)
            {
                Invoke("TurnOffAnimations", 0.1f);
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) && line < lineCount - 1)
        {
            if (!onOil)
            {
                SwipedRight();
                changingLine = true;
            }
            anim.SetBool("turnRight", true);
            if (onOil)
            {
                Invoke("TurnOffAnimations", 0.1f);
            }
        }
        // Horizontal drag moves touchLine: a drag across the full screen width moves 4 lanes times
        // touchLineMultiplier. For example, on a 1080 px screen a 270 px drag moves one lane.
        if (Input.touches.Length > 0 && !onOil && startedDriving)
        {
            Touch touch = Input.GetTouch(0);
            float thisPos = touch.position.x;
            // A new touch, or no baseline yet, only records the position so the first sample adds
            // no jump.
            if (touch.phase == TouchPhase.Began || lastTPos == -1)
            {
                lastTPos = thisPos;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                float diff = thisPos - lastTPos;
                touchLine += diff / Screen.width * 4f * touchLineMultiplier;
            }
            lastTPos = thisPos;
        }
        // Mouse dragging uses the same mapping and shares lastTPos with touch.
        if (Input.GetMouseButton(0) && !onOil && startedDriving)
        {
            float thisPos = Input.mousePosition.x;
            if (Input.GetMouseButtonDown(0) || lastTPos == -1)
            {
                lastTPos = thisPos;
            }
            else
            {
                float diff = thisPos - lastTPos;
                touchLine += diff / Screen.width * 4f * touchLineMultiplier;
            }
            lastTPos = thisPos;
        }
        if (touchLine > lineCount - 1)
        {
            touchLine = lineCount - 1;
        }
        if (touchLine < 0)
        {
            touchLine = 0;
        }
        if (!onOil)
        {
            float posZ = pos.z;
            // Lanes are centred on z = 0. With lineCount 3 and lineSize 1.5, touchLine 0, 1 and 2
            // map to z of -1.5, 0 and 1.5.
            float calcLine = touchLine - lineCount / 2f + 0.5f;
            float lineZ = calcLine * lineSize;
            // z is frozen after game over so the crash physics alone moves the car sideways.
            pos.z = !gameOver ? Mathf.Lerp(pos.z, lineZ, changeLineSpeed * Time.deltaTime) : pos.z;
            // Records this frame's sideways move; the oil slide reuses it as its direction.
            sideZMove = pos.z - posZ;
            // Within one unit of the lane counts as arrived, which ends the turn animation and
            // changingLine.
            if (Mathf.Abs(pos.z - lineZ) < 1f)
            {
                anim.SetBool("turnRight", false);
                anim.SetBool("turnLeft", false);
                changingLine = false;
            }
        }
        else
        {
            if (!gameOver)
            {
                // On oil the car keeps drifting with its last lateral motion scaled by
                // oilSideSpeed, and only the road edge stops it.
                pos.z += sideZMove * Time.deltaTime * oilSideSpeed;
                // This is the inverse of the mapping above, so the lane index keeps following the
                // car while it slides on oil.
                line = Mathf.RoundToInt(pos.z / lineSize + (lineCount / 2f) - 0.5f);
            }
        }
        // Limiting
        if (pos.z < -maxZ || pos.z > maxZ)
        {
            if (!gameOver)
            {
                causeOfDeath = "Stay on the road.";
                GameOver();
                Debug.Log("Vyjel ven");
            }
        }
        // Height eases toward the road surface plus offsetFromRay, so slopes are followed smoothly
        // and not snapped.
        float addY = gameManagerInstance.GetPointOnRoad(transform.position).y + offsetFromRay;
        pos.y = Mathf.Lerp(pos.y, addY, offsettingYSpeed * Time.deltaTime);
        transform.position = pos;

    }
    void ManageRotation()
    {
        // Only pitch relative to the starting rotation is kept; yaw and roll are reset to the
        // default every frame.
        Vector3 rot = transform.rotation.eulerAngles - defRot;
        rot.y = 0;
        rot.z = 0;
        //Setting deg
        if (setDeg)
        {
            float calc = 0;
            // Euler angles arrive as 0..360, so values above 180 become negative to allow the
            // ±maxDeg test.
            if (rot.x > 180)
            {
                rot.x = rot.x - 360f;
            }
            // Pitch inside ±maxDeg is left alone; beyond it the pitch is pulled back toward level.
            if (rot.x > calc + maxDeg || rot.x < calc - maxDeg)
            {
                rot.x = Mathf.Lerp(rot.x, calc, adjustingSpeed * Time.deltaTime);
            }
        }
        transform.eulerAngles = rot + defRot;
    }
    void ManageScore()
    {
        if (gameOver)
        {
            // After game over the three bars drain toward empty while the text shows the speed the
            // car ends on.
            carSpeedBarImg.fillAmount = Mathf.Lerp(carSpeedBarImg.fillAmount, 0f, 8f * Time.deltaTime);
            carPedalImg.fillAmount = Mathf.Lerp(carPedalImg.fillAmount, 0f, 8f * Time.deltaTime);
            carRecupBarImg.fillAmount = Mathf.Lerp(carRecupBarImg.fillAmount, 0f, 8f * Time.deltaTime);
            int kmh = (int)(nowSpeed * 3.6f * scoreMultiplier);
            if (carSpeedText)
            {
                carSpeedText.text = kmh.ToString() + "\nkm/h";
            }
            if (speedTextAboveCar)
            {
                speedTextAboveCarText.text = kmh.ToString() + "\nkm/h";
            }
        }
        else
        {
            // The car travels along negative x, so distance is the negated x position.
            metersPassed = -transform.position.x;
            //Text
            if (metersPassedText)
            {
                metersPassedText.text = ((int)metersPassed).ToString() + " m";
            }
        }
    }
    void StartCheckpointText()
    {
        // Gaps between checkpoint announcements grow by 100 m each time, e.g. 200 then 300 then
        // 400.
        lastCheckpoint += checkpointMeters;
        checkpointMeters += 100;
        checkpointPanel.transform.GetChild(0).GetComponent<Text>().text = "Checkpoint: " + (lastCheckpoint + overallMetersCheckpoint).ToString() + " m";
        checkpointPanel.GetComponent<Animator>().SetBool("checkpoint", true);
        Invoke("EndCheckpointText", checkpointTimeIn + checkpointTime);
    }
    void EndCheckpointText()
    {
        checkpointPanel.GetComponent<Animator>().SetBool("checkpoint", false);
        // If the next rank has a score, the panel shows again after checkpointTimeIn.
        // StartCheckpointRankText calls back here, so several ranks show one after another.
        if (LevelManagerScript.instance.HasScoreForLevel(notifiedLevel + 1))
        {
            Invoke("StartCheckpointRankText", checkpointTimeIn);
        }
    }
    void StartCheckpointRankText()
    {
        notifiedLevel++;
        checkpointPanel.transform.GetChild(0).GetComponent<Text>().text = "Rank " + notifiedLevel + " unlocked!";
        checkpointPanel.GetComponent<Animator>().SetBool("checkpoint", true);
        Invoke("EndCheckpointText", checkpointTimeIn + checkpointTime);
    }
    void ManageEnergy()
    {
        // The percent is taken before this frame's gains and losses, so the display trails the
        // stored energy by one frame.
        float percent = myEnergy / maxEnergy;
        bool containsEnergyPwr = PowerupsScript.instance.pwrNames.Contains("energy");
        // On the frame the energy powerup appears, the fill switches to the tiled energy sprite,
        // and the rest of the method is skipped for that frame.
        if (lastContainsEnergyPwr != containsEnergyPwr && containsEnergyPwr)
        {
            energySliderFill.sprite = energySprite;
            energySliderFill.type = Image.Type.Tiled;
            energyText.color = Color.Lerp(energyText.color, finalEnergyColor, 5 * Time.deltaTime);
            energySliderFill.color = Color.Lerp(energySliderFill.color, finalEnergyColor, 5 * Time.deltaTime);
            lastContainsEnergyPwr = containsEnergyPwr;
            return;
        }
        else if (lastContainsEnergyPwr != containsEnergyPwr)
        {
            Debug.Log("Menim zpatky!");
            energySliderFill.sprite = defEnergySprite;
            energySliderFill.type = Image.Type.Sliced;
        }
        lastContainsEnergyPwr = containsEnergyPwr;
        // Orange is only set back to the default while it is still orange, so red or green set
        // elsewhere are kept.
        if (instantPedal)
        {
            finalEnergyColor = new Color(1f, 0.5f, 0f);
        }
        else if (finalEnergyColor == new Color(1f, 0.5f, 0f))
        {
            finalEnergyColor = defEnergyColor;
        }
        // At 20 % or less the colour turns red and the text blinks, switching every 0.3 s.
        if (percent <= 0.2f)
        {
            finalEnergyColor = Color.red;
            if (Time.time - lastEnergyTurnOffColor > 0.3f)
            {
                energyText.enabled = !energyText.enabled;
                lastEnergyTurnOffColor = Time.time;
            }
        }
        else if (finalEnergyColor == Color.red)
        {
            energyText.enabled = true;
            finalEnergyColor = defEnergyColor;
        }
        else if (!energyText.enabled)
        {
            energyText.enabled = true;
        }
        energyText.color = Color.Lerp(energyText.color, finalEnergyColor, 5 * Time.deltaTime);
        energySliderFill.color = Color.Lerp(energySliderFill.color, finalEnergyColor, 5 * Time.deltaTime);
        if (gameOver)
        {
            return;
        }
        // Near standstill the recuperation share fades, so a stopped car does not keep its
        // charging state.
        if (nowSpeed < 0.5f)
        {
            recuperationPercent = Mathf.Lerp(recuperationPercent, 0f, 5 * Time.deltaTime);
            if (recuperationPercent < 0.05f)
            {
                recuperationPercent = 0;
            }
        }
        if (recuperationPercent > 1f)
        {
            recuperationPercent = 1f;
        }
        // Gain = r * (1 - sqrt(1 - p)) * nowSpeed / totalMaxSpeed. With r = 2, p = 0.75 and half
        // speed: (2 - 1) * 0.5 = 0.5 energy per second.
        float recupPerMov = (recuperationPerSecond - Mathf.Sqrt(recuperationPerSecond * recuperationPerSecond * (1f - recuperationPercent))) * nowSpeed / totalMaxSpeed;
        // totalAddedEnergy counts this gain even when recuperation is disabled.
        totalAddedEnergy += recupPerMov * Time.deltaTime;
        if (allowRecuperation)
        {
            myEnergy += recupPerMov * Time.deltaTime * outsideSpeedMultiplier;
        }
        float energyLoss = 0f;
        // Pitch as signed degrees, negated; the drain factor is 1 + uphill / 50, so 10 degrees
        // gives 1.2 and a downhill lowers the drain.
        float uphill = transform.rotation.eulerAngles.x;
        if (uphill > 180)
        {
            uphill -= 360;
        }
        uphill = -uphill;
        // pedalPercent is never below 0 after ManageVelocity, so on oil energy always drains.
        if (pedalUp || instantPedal || (onOil && pedalPercent >= 0))
        {
            // Nitro triples the drain, and construction multiplies it by constructionEnergyLoss.
            energyLoss = nowSpeed / totalMaxSpeed * energyLossAtFullSpeed * (instantPedal ? 3 : 1) * (1 + uphill / 50) * (isInConstruction ? constructionEnergyLoss : 1);
        }
        // The energy powerup stops all drain but still allows gains.
        if (!containsEnergyPwr)
        {
            myEnergy -= energyLoss * Time.deltaTime * outsideSpeedMultiplier;
        }
        if (testingEnergyMode)
        {
            myEnergy = maxEnergy;
        }
        // This check runs before the clamp and the particle logic, so the run ends in the same
        // frame the energy runs out.
        if (myEnergy <= 0)
        {
            causeOfDeath = "Out of energy.";
            GameOver();
            Debug.Log("Dosla energie");
        }
        // A net gain above 0.1 per second starts the charging particles and green colour. If it
        // lasts, 10 score is added every 2 s.
        if (recupPerMov - energyLoss > 0.1f && !energyAddParticle.isPlaying)
        {
            energyAddParticle.Play();
            recupTimeCheckpoint = Time.time;
            finalEnergyColor = new Color(0f, 1f, 0.5f);
        }
        else if (recupPerMov - energyLoss > 0.1f && energyAddParticle.isPlaying)
        {
            if (Time.time - recupTimeCheckpoint > 2f)
            {
                ScoreScript.instance.AddScore("Recuperation", 10f);
                recupTimeCheckpoint = Time.time;
            }
        }
        else if (recupPerMov - energyLoss <= 0.1f && energyAddParticle.isPlaying)
        {
            energyAddParticle.Stop();
            finalEnergyColor = defEnergyColor;
        }
        // Recuperation can overshoot, so the cap is applied after every gain in this method.
        if (myEnergy > maxEnergy)
        {
            myEnergy = maxEnergy;
        }

        energyText.text = (int)(percent * 100) + "%";
        energySlider.value = percent;
        carRecupBarImg.fillAmount = Mathf.Lerp(0, maxRecupBarValue, recuperationPercent);
    }
    public void ManageOtherUI()
    {
        // Energy and standstill handling run even after game over; only the speed readouts below
        // stop.
        ManageEnergy();
        ManageNotDriving();
        if (gameOver)
        {
            return;
        }
        int kmh = (int)(nowSpeed * 3.6f * scoreMultiplier);
        carSpeedText.text = kmh.ToString() + "\nkm/h";
        speedTextAboveCarText.text = kmh.ToString() + "\nkm/h";
        carSpeedBarImg.fillAmount = Mathf.Lerp(0, maxPedalBarValue, nowSpeed / totalMaxSpeed);
        carPedalImg.fillAmount = Mathf.Lerp(0, maxPedalBarValue, pedalPercent);
        // The GreenArea enter and exit triggers set these flags, which show or hide the speed text
        // above the car.
        if (enablingTextAboveCar)
        {
            speedTextAboveCar.SetActive(true);
        }
        else if (disablingTextAboveCar)
        {
            speedTextAboveCar.SetActive(false);
        }
    }
    public void ManageNotDriving()
    {
        if (!allowCrashCar)
        {
            return;
        }
        // The standstill timer only runs while driving, stopped at 0.2 m/s or less, off a
        // crossroad and before game over; any other frame resets it and removes the crash car.
        if (!isAtCrossroad && startedDriving && nowSpeed <= 0.2f && !gameOver)
        {
            notDrivingTimeNow += Time.deltaTime;
        }
        else
        {
            notDrivingTimeNow = 0;
            notDrivingAnim.SetBool("notDriving", false);
            if (myCrashCar && !gameOver)
            {
                Destroy(myCrashCar);
            }
        }
        if (notDrivingTimeNow >= notDrivingCautionTime)
        {
            notDrivingAnim.SetBool("notDriving", true);
        }
        // A shield powerup stops the crash car from spawning, though the warning still shows.
        if (notDrivingTimeNow >= notDrivingCrashTime && !PowerupsScript.instance.pwrNames.Contains("shield"))
        {
            if (allowCrashCar)
            {
                SpawnCrashCar();
            }
        }
    }
    void SpawnCrashCar()
    {
        // Only one crash car exists at a time.
        if (myCrashCar)
        {
            return;
        }
        // Spawns 10 units along +x, which is behind the player because the car drives toward -x.
        Vector3 spawnPos = gameManagerInstance.GetPointOnRoad(transform.position + new Vector3(10, 0, 0));
        Vector3 rot = new Vector3(gameManagerInstance.GetAngleOfTerrainAtPoint(transform.position), 0f, 0f) + crashCar.GetComponent<CrashCarScript>().defRot;
        GameObject newCrashCar = Instantiate(crashCar, spawnPos, Quaternion.identity);
        newCrashCar.transform.eulerAngles = rot;
        // The crash car gets the player's z so it comes up in the same lane.
        newCrashCar.GetComponent<CrashCarScript>().defZ = transform.position.z;
        myCrashCar = newCrashCar;
    }
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("EnemyCar") || collision.gameObject.CompareTag("CrossroadCar") || collision.gameObject.CompareTag("OpposingCar"))
        {
            CameraEffectsScript.instance.StartShake(0.1f);
            EnemyCarScript enemyCS = collision.gameObject.GetComponent<EnemyCarScript>();
            EnemyCarScript parentECS = collision.transform.gameObject.GetComponentInParent<EnemyCarScript>();
            // True when the hit car is already being destroyed by something other than the player.
            bool destroyedByOther = enemyCS && enemyCS.beingDestroyed && !enemyCS.collidedWithPlayer;
            if (parentECS)
            {
                crashedCarScript = parentECS;
                crashedCarScript.collided = true;
                crashedCarScript.collidedWithPlayer = true;
            }
            // Despite its name, death true means the other car is wrecked and the player survives.
            // This needs nitro against a destroyable car, or a car already hit before, or one
            // already being destroyed by something else. Without EnemyCarScript only nitro counts.
            bool death = instantPedal;
            if (enemyCS)
            {
                death &= !enemyCS.undestroyableCar;
                death |= killedCars.Contains(collision.transform.root.gameObject.GetInstanceID().ToString());
                death |= destroyedByOther;
            }
            if (!death)
            {
                // The crashing car is kept so RevivePlayer can remove it and GameOver can aim its
                // explosion there.
                reviveEnemyCarToDestroy = collision.gameObject;
                reviveEnemyCarToDestroyPos = reviveEnemyCarToDestroy.transform.position;
                causeOfDeath = "You had a crash.";
                GameOver();
            }
            else
            {
                // Each car scores its destruction once, keyed by the instance ID of its root
                // object.
                if (!killedCars.Contains(collision.transform.root.gameObject.GetInstanceID().ToString()))
                {
                    ScoreScript.instance.CarDestroyed(collision.transform.position);
                }
            }
            if (!killedCars.Contains(collision.transform.root.gameObject.GetInstanceID().ToString()))
            {
                killedCars.Add(collision.transform.root.gameObject.GetInstanceID().ToString());
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Coin"))
        {
            coins++;
            // Adds to both this run's counter and the saved total.
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1);
            coinsText.text = coins.ToString();
            if (coinPickupParticle && allowCoinPickupEffect)
            {
                Instantiate(coinPickupParticle, other.transform.position, Quaternion.identity);
            }
            Destroy(other.gameObject);
        }
        else if (other.CompareTag("GreenArea"))
        {
            enablingTextAboveCar = true;
            disablingTextAboveCar = false;
        }
        else if (other.CompareTag("GreenTriggerEnter"))
        {
            validPerfectCharge = true;
        }
        else if (other.CompareTag("ConstructionArea"))
        {
            isInConstruction = true;
            outsideSpeedMultiplier = constructionCarPerformance;
            anim.SetBool("construction", true);
            leftLightMesh.enabled = true;
            rightLightMesh.enabled = true;
        }
        else if (other.CompareTag("CrossroadTrigger"))
        {
            crossroadRedOnStart = false;
            CrossroadScript csS = other.transform.root.GetComponent<CrossroadScript>();
            if (csS)
            {
                // crossroadRedOnStart is decided once on entry from the crossroad's state at that
                // moment.
                if (csS.trafficGreen || !csS.carsCanGo)
                {
                    crossroadRedOnStart = true;
                }
            }
            // Entering faster than 1 m/s arms the perfect-stop check that OnTriggerStay completes.
            if (nowSpeed > 1f)
            {
                perfectStopValid = true;
                checkedForPerfectStop = false;
            }
        }
        else if (other.CompareTag("Checkpoint"))
        {
            // Skips the announcement for a checkpoint reached within the first 5 m, but still
            // activates it.
            if (metersPassed > 5)
            {
                StartCheckpointText();
            }
            other.transform.root.GetComponent<CheckpointScript>().ActivateCheckpoint();
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.transform.CompareTag("GreenArea"))
        {
            speedTextAboveCar.SetActive(true);
            GreenLineScript gs = other.GetComponent<GreenLineScript>();
            float min = gs.min;
            float max = gs.max;
            // Charging only happens while speed in km/h is within the area's min..max band. The
            // rate is 100 * chargePower / totalMaxSpeed * greenAreaAdd per second, e.g. 1, 20 and
            // 0.5 give 2.5.
            if (nowSpeed * 3.6f >= min && nowSpeed * 3.6f <= max)
            {
                float distAmount = 100f;
                float pwr = distAmount * gs.chargePower;
                myEnergy += Time.deltaTime * pwr / totalMaxSpeed * greenAreaAdd;
                if (myEnergy > maxEnergy)
                {
                    myEnergy = maxEnergy;
                }
                finalEnergyColor = new Color(0f, 1f, 0.5f);
            }
            else
            {
                // Leaving the speed band once loses the perfect charge for this area.
                validPerfectCharge = false;
                finalEnergyColor = finalEnergyColor == new Color(0f, 1f, 0.5f) ? defEnergyColor : finalEnergyColor;
            }
        }
        else if (other.CompareTag("CrossroadTrigger"))
        {
            isFirstOnCrossroad = true;
            // Scores one perfect stop when an armed entry slows to 1 m/s or less inside the
            // trigger.
            if (nowSpeed <= 1f && !checkedForPerfectStop && perfectStopValid)
            {
                ScoreScript.instance.PerfectStop();
                checkedForPerfectStop = true;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.CompareTag("GreenArea"))
        {
            disablingTextAboveCar = true;
            enablingTextAboveCar = false;
            validPerfectCharge = false;
        }
        else if (other.CompareTag("ConstructionArea"))
        {
            isInConstruction = false;
            outsideSpeedMultiplier = 1f;
            anim.SetBool("construction", false);
            leftLightMesh.enabled = false;
            rightLightMesh.enabled = false;
        }
        else if (other.CompareTag("CrossroadTriggerExit"))
        {
            ScoreScript.instance.CheckForDangerousRide();
        }
        else if (other.CompareTag("GreenTriggerLeave"))
        {
            ScoreScript.instance.CheckForPerfectCharge();
            finalEnergyColor = finalEnergyColor == new Color(0f, 1f, 0.5f) ? defEnergyColor : finalEnergyColor;
        }
        else if (other.CompareTag("CrossroadTrigger"))
        {
            isFirstOnCrossroad = false;
        }
        else if (other.CompareTag("Oil"))
        {
            // Oil takes effect on leaving its trigger, so the slide starts after the car has
            // crossed the patch.
            onOil = true;
            GetComponent<PathDrawerScript>().StartDrawing();
        }
        else if (other.CompareTag("RoadEnterTrigger"))
        {
            closestRoad = gameManagerInstance.GetRoadAtPosition(transform.position);
        }
    }
    public void LevelComplete()
    {
        // Ignored after the run has ended or before it started.
        if (gameOver || !startedDriving)
        {
            return;
        }
        rb.useGravity = true;
        gameWon = true;
        lostScreenMainText.text = "Level complete!";
        gameManagerInstance.GameOver();
        foreach (DisableBehindPlayerScript dbps in FindObjectsOfType<DisableBehindPlayerScript>())
        {
            dbps.enabled = false;
        }
        // Clearing lostMenu stops both the revive prompt in GameOver and the lost menu in
        // ManageAfterGameOver for a won level.
        lostMenu = null;
        lostCauseOfDeathText.text = causeOfDeath;
        int displaySc = ScoreScript.instance.displayScore;
        lostScoreObject.GetComponent<Text>().text = "Score: " + displaySc;
        int highScore = PlayerPrefs.GetInt("HighScore");
        //Storing score
        if (highScore < displaySc)
        {
            PlayerPrefs.SetInt("HighScore", displaySc);
            highScore = displaySc;
            lostNewBestObject.SetActive(true);
        }
        lostHighScoreObject.GetComponent<Text>().text = "Best: " + highScore;
        gameOver = true;
        timeOfDeath = Time.time;
    }
    void OnDestroy()
    {
        // Distance only counts toward the saved total if the run started.
        if (startedDriving)
        {
            PlayerPrefs.SetFloat("OverallMetersCheckpoint", overallMetersCheckpoint + lastCheckpoint);
        }
    }
    public void StartGame()
    {
        foreach (PlayerCarModelScript x in GetComponentsInChildren<PlayerCarModelScript>())
        {
            x.GameStarted();
        }
        // Until this is set, Tap, swipes, drag input, Rigidbody velocity and standstill timing do
        // nothing.
        startedDriving = true;
    }

    public void RevivePlayer()
    {
        // Clears motion and removes the car from the crash. gameOver was never set during the
        // revive prompt, so driving carries on from rest.
        nowSpeed = 0;
        pedalPercent = 0;
        accelerationNow = 0;
        if (reviveEnemyCarToDestroy)
        {
            Destroy(reviveEnemyCarToDestroy);
        }
        ScoreScript.instance.bonusGateCount = 0;
        ScoreScript.instance.myPerfectMultiplier = 1f;
        EndNitro();
    }
    public void ReviveVideoDismiss()
    {
        Time.timeScale = 1f;
        // Clearing reviveVideoAvailable first makes the GameOver call below skip the prompt and
        // run the real game over.
        reviveVideoAvailable = false;
        reviveBtnObject.SetActive(false);
        GameOver();
    }
    void ManageReviveVideo()
    {
        // Uses unscaled time because the prompt sets timeScale to 0. "No thanks" appears after 1 s
        // and the button fills over 5 s.
        timeToPlayRevive -= Time.unscaledDeltaTime / 5f;
        if (timeToPlayRevive < 0.8f)
        {
            noThanksText.enabled = true;
        }
        reviveBtnObject.transform.GetChild(0).GetComponent<Image>().fillAmount = 1f - timeToPlayRevive;
        if (timeToPlayRevive <= 0)
        {
            ReviveVideoDismiss();
        }
        else
        {
            // If revive becomes unavailable while counting down, the prompt closes without ending
            // the run.
            if (!reviveVideoAvailable)
            {
                reviveBtnObject.SetActive(false);
                showReviveVideo = false;
            }
        }
    }
    public void GameOver()
    {
        // The first death with an ad ready pauses time and shows the revive button, returning
        // before gameOver is set. Each later call while the prompt stays open does the same.
        if (reviveVideoAvailable && UnityAdsScript.instance.adAvailable && lostMenu && startedDriving)
        {
            CameraEffectsScript.instance.blackAndWhiteMat.SetFloat("_EffectAmount", 0f);
            Time.timeScale = 0f;
            showReviveVideo = true;
            reviveBtnObject.SetActive(true);
            return;
        }
        // Makes repeated calls harmless once the run has ended.
        if (gameOver || !startedDriving)
        {
            return;
        }
        gameManagerInstance.GameOver();
        if (LevelManagerScript.instance != null)
        {
            LevelManagerScript.instance.CheckForNewLevelAndLevelUp();
        }
        if (causeOfDeath != "Level complete.")
        {
            rb.freezeRotation = false;
            rb.useGravity = true;
            // Impulse grows from 1000 at rest to 2000 at full speed. Its centre is near the last
            // crash position, or its default for deaths that were not collisions.
            rb.AddExplosionForce(1000f * (1f + nowSpeed / totalMaxSpeed), gameManagerInstance.GetPointOnRoad(reviveEnemyCarToDestroyPos + Random.insideUnitSphere), 10f, 0.2f, ForceMode.Impulse);
            ParticleSystem[] parsys = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem parsi in parsys)
            {
                if (parsi.gameObject.CompareTag("CarCrashSmoke"))
                {
                    parsi.Play();
                }
            }
            Camera.main.GetComponent<CameraMoveScript>().enabled = false;
            anim.SetBool("dead", true);
            // Crashing into an undestroyable car blasts every Rigidbody in the scene and starts
            // destroying every enemy car.
            if (reviveEnemyCarToDestroy && reviveEnemyCarToDestroy.GetComponent<EnemyCarScript>() && reviveEnemyCarToDestroy.GetComponent<EnemyCarScript>().undestroyableCar)
            {
                Instantiate(killerExplosionParticles, reviveEnemyCarToDestroyPos, Quaternion.identity);
                Rigidbody[] rigis = FindObjectsOfType<Rigidbody>();
                foreach (Rigidbody rigi in rigis)
                {
                    if (rigi.GetComponent<EnemyCarScript>())
                    {
                        rigi.GetComponent<EnemyCarScript>().StartDestroyingCar();
                    }
                    rigi.isKinematic = false;
                    rigi.AddExplosionForce(100000f, reviveEnemyCarToDestroyPos + Random.insideUnitSphere, 50f, 0.2f, ForceMode.Impulse);
                    rigi.useGravity = true;
                }
            }
        }
        lostMenu.SetActive(true);
        lostCauseOfDeathText.text = causeOfDeath;

        int displaySc = ScoreScript.instance.displayScore;
        lostScoreObject.GetComponent<Text>().text = "Score: " + displaySc;
        int highScore = PlayerPrefs.GetInt("HighScore");
        //Storing score
        if (highScore < displaySc)
        {
            PlayerPrefs.SetInt("HighScore", displaySc);
            highScore = displaySc;
            lostNewBestObject.SetActive(true);
        }
        lostHighScoreObject.GetComponent<Text>().text = "Best: " + highScore;
        gameOver = true;
        timeOfDeath = Time.time;
    }
    public void SwipedRight()
    {
        if (line < lineCount - 1)
        {
            line++;
        }
        // Snaps the drag position to the lane so swipes and dragging agree on the target.
        touchLine = line;
    }
    public void SwipedLeft()
    {
        if (line > 0)
        {
            line--;
        }
        touchLine = line;
    }
    public void SwipedUp()
    {
        // Insane mode is a timed nitro; StartNitro(1) would never end.
        if (!allowInstantPedal || !startedDriving)
        {
            return;
        }
        // A swipe nitro multiplies speed by a further 1.5 and lasts half of nitroTime.
        hasUsedTurbo = true;
        StartNitro(0.5f);
    }
    public void SwipedDown()
    {
        if (!startedDriving)
        {
            return;
        }
        // slowingDown stays set until the next Tap and doubles the pedal's fall; for example,
        // brakingStrength 15 removes about 4.17 m/s.
        hasUsedBraking = true;
        slowingDown = true;
        pedalUp = false;
        // brakingStrength is in km/h taken off at once; the harder type also drops the pedal.
        nowSpeed = Mathf.Max(0f, nowSpeed - brakingStrength / 3.6f);
        if (harderBrakingType)
        {
            pedalPercent = 0f;
            accelerationNow = 0f;
        }
        // Brake lights and path drawing stay on until ManageVelocity sees the speed rise again.
        GetComponent<PathDrawerScript>().drawPath = true;
        leftLightMesh.enabled = true;
        rightLightMesh.enabled = true;
    }
    public void Tap()
    {
        if (!startedDriving)
        {
            return;
        }
        pedalUp = true;
        // Tapping ends the brake state set by SwipedDown.
        slowingDown = false;
    }
    public void TapRelease()
    {
        pedalUp = false;
    }
}
