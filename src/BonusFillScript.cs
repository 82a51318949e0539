/*
 * Keeps a bonus fill value clamped to 0..1 that drains fully over timeToZero seconds. The value is
 * shown both as a UI Image fill amount and as the height of a battery sprite. NewNitro refills the
 * value and shows the battery, EndNitro clears both, and AddValue adds multiples of fillOnHit. The
 * battery hides when the value drains below zero. Its local x flips sign depending on which side
 * of z = 0 the car is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusFillScript : MonoBehaviour
{
    public static BonusFillScript instance;
    public Image imgFill;
    public float fillOnHit;
    [HideInInspector] public float fillValue = 0;

    public float timeToZero;

    public GameObject battery;
    public SpriteRenderer batteryFill;

    float defFillHeight;
    float defBatteryX;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        defFillHeight = batteryFill.size.y;
        defBatteryX = battery.transform.localPosition.x;
    }

    // Update is called once per frame
    void Update()
    {
        // A timeToZero of zero disables draining instead of dividing by zero.
        if(timeToZero != 0)
            fillValue -= (Time.deltaTime/timeToZero);

        if (fillValue < 0)
        {
            fillValue = 0;
            battery.SetActive(false);
        }

        if (fillValue > 1)
            fillValue = 1;

        imgFill.fillAmount = fillValue;
        Vector2 newSize = batteryFill.size;
        newSize.y = fillValue * defFillHeight;
        batteryFill.size = newSize;

        if(DriveScript.instance.gameObject.transform.position.z < 0)
        {
            battery.transform.localPosition = new Vector3(-defBatteryX, battery.transform.localPosition.y, battery.transform.localPosition.z);
        }
        else
        {
            battery.transform.localPosition = new Vector3(defBatteryX, battery.transform.localPosition.y, battery.transform.localPosition.z);
        }
    }

    public void NewNitro(float _timeToZero)
    {
        battery.SetActive(true);
        fillValue = 1;
        timeToZero = _timeToZero;
    }

    public void EndNitro()
    {
        battery.SetActive(false);
        fillValue = 0;
    }

    /// <summary>
    /// The default amount of -1 removes one fillOnHit step.
    /// </summary>
    public void AddValue(float amount = -1)
    {
        fillValue += amount * fillOnHit;
    }

    void BonusReady()
    {
        fillValue = 0;
    }
}
