/*
 * Drives camera effects: eases the field of view toward a wider nitro value, shakes the camera by
 * writing a decaying random offset into CameraMoveScript.effectsOffset, and fades in a grayscale
 * material while the car stands nearly still. NitroChanged and StartShake are called from outside,
 * and Update applies the state they set each frame. Shake and nitro share effectsOffset, so when a
 * shake ends it restores the nitro offset if nitro is on. ApplyBWEffect blits through the same
 * material whose _EffectAmount UpdateBWEffect sets.
 */
using UnityEngine;

public class CameraEffectsScript : MonoBehaviour {
    public static CameraEffectsScript instance;
    CameraMoveScript cms;
    Camera cam;
    float defFov;
    public Vector3 nitroPosAdd;
    public float nitroFovAdd;
    bool nitroOn;

    [Space]
    public float shakeTime;
    public float shakeStrength;
    float nowShakeStrength;
    bool shaking;
    float nowShakeTime;

    [Space]
    public bool allowBlackAndWhite;
    public float blackAndWhiteTime = 5f;
    public float blackAndWhiteMaxAmount = 0.5f;
    /// <summary>
    /// float.MaxValue means no slow-speed start time is recorded yet; UpdateBWEffect stores
    /// Time.time once speed drops below 2 and puts this value back when driving resumes.
    /// </summary>
    float lastBWTime = float.MaxValue;
    float blackAndWhitePercent;
    public Material blackAndWhiteMat;

    bool computerVersion;

	// Use this for initialization
	void Start () {
        // Only the first instance registers as the static instance.
        if (instance == null)
            instance = this;
        cms = GetComponent<CameraMoveScript>();
        cam = GetComponent<Camera>();
		defFov = cam.fieldOfView;
	}
	
	// Update is called once per frame
	void Update () {
        float targetFov = defFov;
        if (nitroOn)
            targetFov += nitroFovAdd;
        // Lerping by deltaTime*3 each frame approaches the target field of view gradually instead
        // of snapping to it.
        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, targetFov, Time.deltaTime * 3);

        if (shaking)
        {
            nowShakeTime -= Time.deltaTime;
            if (nowShakeTime <= 0)
            {
                shaking = false;
                cms.effectsOffset = nitroOn ? nitroPosAdd : Vector3.zero;
            }
            else
            {
                // The offset shrinks linearly as nowShakeTime runs out: halfway through the shake
                // it is a random point within half the strength radius.
                cms.effectsOffset = Random.insideUnitSphere * nowShakeTime / shakeTime * nowShakeStrength;
            }
        }

        if (allowBlackAndWhite)
        {
            UpdateBWEffect();
        }
	}

    public void NitroChanged()
    {
        bool newNitroOn = DriveScript.instance.instantPedal;
        // Returning when nothing changed keeps repeated calls from overwriting an ongoing shake
        // offset.
        if (newNitroOn == nitroOn)
            return;
        nitroOn = newNitroOn;


        if (nitroOn)
            cms.effectsOffset = nitroPosAdd;
        else
            cms.effectsOffset = Vector3.zero;
    }

    public void StartShake()
    {
        StartShake(1f);
    }

    public void StartShake(float multiplier)
    {
        // Vibration is on by default, because a missing VibrationEnabled key reads as 1.
        if (PlayerPrefs.GetInt("VibrationEnabled", 1) == 1 && !computerVersion)
        {
            Handheld.Vibrate();
        }
        nowShakeStrength = shakeStrength * multiplier;

        shaking = true;
        nowShakeTime = shakeTime;
    }

    void UpdateBWEffect()
    {
        // The stop time is recorded only once; after that the fade advances by
        // deltaTime/blackAndWhiteTime, so it reaches full after blackAndWhiteTime seconds.
        if (DriveScript.instance.nowSpeed < 2f && lastBWTime > Time.time)
        {
            lastBWTime = Time.time;
        }
        else if (lastBWTime < Time.time)
        {
            blackAndWhitePercent += Time.deltaTime / blackAndWhiteTime;
            if (blackAndWhitePercent > 1f)
                blackAndWhitePercent = 1;
        }
    
        if (DriveScript.instance.nowSpeed >= 2f || DriveScript.instance.pedalUp || DriveScript.instance.gameOver || !DriveScript.instance.startedDriving)
        {
            // Uses unscaledDeltaTime so the fade-out still runs when time is scaled; resetting
            // lastBWTime makes the next stop start a new timer.
            blackAndWhitePercent = Mathf.Lerp(blackAndWhitePercent, 0, 12 * Time.unscaledDeltaTime);
            lastBWTime = float.MaxValue;
        }

        if (Time.timeScale != 0)
        {
            blackAndWhiteMat.SetFloat("_EffectAmount", blackAndWhitePercent * blackAndWhiteMaxAmount);
        }
    }

    public void ApplyBWEffect(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, blackAndWhiteMat);
    }
}
