using UnityEngine;

/// <summary>
/// Traffic along the road: drives its lane toward negative x (positive x when opposing), keeps to
/// the road's height and steers to its lane's z; a car ahead makes it change lane or slow down.
/// </summary>
public class EnemyCarScript : MonoBehaviour
{
    [Header("Basic")]
    public float maxSpeed;
    public float minSpeed;
    public float changeLineSpeed;
    [Header("Advanced")]
    public float mySpeed;
    public float avoidCarsOffset;
    public float avoidCarsDistance;
    public float carDetectionLength;
    public float offsetY;
    public int line;
    public bool opposing;
    [HideInInspector]
    public bool undestroyableCar;
    [HideInInspector]
    public bool collided, collidedWithPlayer, beingDestroyed;

    float cruiseSpeed;
    float supposedZ;
    float lastChangedLine;
    GameManagerScript gameManagerInstance;
    WheelSpinScript[] myWheels;

    void Start()
    {
        myWheels = GetComponentsInChildren<WheelSpinScript>(true);
    }

    /// <summary>
    /// Runs after the spawner has set line, the speed range and opposing.
    /// </summary>
    public void MyStart()
    {
        gameManagerInstance = GameManagerScript.instance;
        mySpeed = Random.Range(minSpeed, maxSpeed);
        cruiseSpeed = mySpeed;
        LineChanged();
        Vector3 pos = transform.position;
        pos.z = supposedZ;
        transform.position = pos;
        transform.eulerAngles = new Vector3(0f, opposing ? 90f : 270f, 0f);
    }

    public void LineChanged()
    {
        supposedZ = GameManagerScript.instance.GetLineZ(line);
    }

    void Update()
    {
        if (collided)
        {
            return;
        }
        if (mySpeed > maxSpeed)
        {
            mySpeed = maxSpeed;
        }
        transform.eulerAngles = new Vector3(0f, opposing ? 90f : 270f, 0f);
        RaycastHit hit;
        Vector3 eyes = transform.position + Vector3.up + transform.forward * avoidCarsOffset;
        bool carAhead = Physics.Raycast(eyes, transform.forward, out hit, avoidCarsDistance, 1 << 9)
            && (hit.transform.CompareTag("EnemyCar") || hit.transform.CompareTag("OpposingCar"));
        if (carAhead && !ChangeLine())
        {
            mySpeed = Mathf.Lerp(mySpeed, 0f, 2f * Time.deltaTime);
        }
        else if (!carAhead)
        {
            mySpeed = Mathf.Lerp(mySpeed, Mathf.Min(cruiseSpeed, maxSpeed), Time.deltaTime);
        }

        Vector3 pos = transform.position + transform.forward * mySpeed * Time.deltaTime;
        pos.z = Mathf.Lerp(pos.z, supposedZ, changeLineSpeed * Time.deltaTime);
        pos.y = gameManagerInstance.GetPointOnRoad(pos).y + offsetY;
        transform.position = pos;
        foreach (WheelSpinScript wh in myWheels)
        {
            wh.mySpeed = mySpeed;
        }
    }

    /// <summary>
    /// Moves to a free neighbouring lane (opposing cars keep to lanes 0 and 1); a lane is free when
    /// a ray along it, carDetectionLength either side of the car, meets no car.
    /// </summary>
    bool ChangeLine()
    {
        if (Time.time - lastChangedLine < 0.5f)
        {
            return false;
        }
        int lastLine = opposing ? 1 : DriveScript.instance.lineCount - 1;
        int first = Random.Range(0, 2) * 2 - 1;
        foreach (int direction in new[] { first, -first })
        {
            int newLine = line + direction;
            if (newLine < 0 || newLine > lastLine)
            {
                continue;
            }
            Vector3 from = new Vector3(transform.position.x, transform.position.y + 1f, gameManagerInstance.GetLineZ(newLine)) + transform.forward * carDetectionLength;
            if (!Physics.Raycast(from, -transform.forward, out RaycastHit hit, carDetectionLength * 2f, 1 << 9))
            {
                line = newLine;
                LineChanged();
                lastChangedLine = Time.time;
                return true;
            }
        }
        return false;
    }

    public void StartDestroyingCar()
    {
        beingDestroyed = true;
        enabled = false;
        Destroy(gameObject, 3f);
    }
}
