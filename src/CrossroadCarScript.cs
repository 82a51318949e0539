/*
 * Drives one crossroad traffic car by moving its transform directly each frame instead of through
 * physics. Speed is clamped and smoothed into a velocity, x eases toward the centre of the current
 * lane, y follows the road surface, and z wraps between minZ and maxZ. A forward raycast on the
 * traffic layer makes the car change lane or stop behind another car. ChangeLine picks a free side
 * with two backward side probes, and LineChanged turns the lane index into a target x. Trigger
 * callbacks set isAtCrossroad and myCrossroad, after which Update holds the car until its
 * crossroad's lights let it through; the spawner must set line, minZ, maxZ and opposing and then
 * call MyStart.
 */
using UnityEngine;

public class CrossroadCarScript : MonoBehaviour {


    [Header("Basic")]
    public float maxSpeed;
    public float minSpeed;

    /// <summary>
    /// Lerp rate per second for sliding toward the lane centre; larger values snap faster.
    /// </summary>
    public float changeLineSpeed;

    //dłuzsze od detectuCarLength

    public float avoidCarsDistance;

    [Header("Advanced")]
    public float mySpeed; //obecna
    public bool slowDownNearPlayer;
    public bool avoidOtherCars;
    private bool avoiding;
    /// <summary>
    /// Half-length of each side probe in ChangeLine: the ray starts this far ahead of the car and
    /// runs twice as far backward, so it covers the lane beside the car both in front and behind.
    /// </summary>
    public float carDetectionLength;
    //offset, czyli jak daleko ma być pozycja raycasta@traffic
    public float avoidCarsOffset;

    //log
    public string carLog;

    //velocity
    public Vector3 veloc;

    //line
    public int line;
    /// <summary>
    /// World width of one lane; lane centres are lineSize apart on x.
    /// </summary>
    public float lineSize;
    public int lineCount; //ilosc normalnych linii
    float myX;
    [HideInInspector]
    public float defX; //pozycja na pierwszej linii
    [HideInInspector]
    public float minZ; //te dwa sie ustawiają w crossroadScript
    [HideInInspector]
    public float maxZ;

    //position offset - bo jezdnia sie rusza za autem
    public float offsetY;

    /// <summary>
    /// Target world x of the current lane centre, set only by LineChanged and chased in Update.
    /// </summary>
    private float supposedX;
    //off
    public Vector3 defRot;
    /// <summary>
    /// Root object of the crossroad whose trigger was last entered; Update reads it whenever
    /// isAtCrossroad is true.
    /// </summary>
    private GameObject myCrossroad;

    [SerializeField]
    private bool isAtCrossroad;
    /// <summary>
    /// True once the car has been released through a crossroad, so the light check is skipped; it
    /// is cleared when the forward ray finds nothing away from a crossroad.
    /// </summary>
    private bool goingThroughCrossroad;
    [HideInInspector]
    public bool stopCar;

    //others
    float lastChangedLine;
    Rigidbody rb;
    GameObject car;
    Animator anim;
    //references
    GameManagerScript gameManagerInstance;

    public bool opposing;
    /// <summary>
    /// 1 for normal cars and -1 for opposing ones, refreshed every Update; it keeps z velocity in
    /// the travel direction and maps side choices to lane indices.
    /// </summary>
    int opMultiplier;

    WheelSpinScript[] myWheels;


    void Start() {
        // Inactive wheels are included, so their spin speed still follows mySpeed.
        myWheels = GetComponentsInChildren<WheelSpinScript>(true);

        gameManagerInstance = GameManagerScript.instance;
        car = GameObject.FindGameObjectWithTag("Car");
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        rb.centerOfMass = new Vector3(0, -0.5f, 0);
    }

    public void MyStart() {
        gameManagerInstance = GameManagerScript.instance;
        defX = transform.position.x - lineSize * (line - lineCount / 2f + 0.5f);
        LineChanged();

        mySpeed = Random.Range(minSpeed, maxSpeed);

        isAtCrossroad = false;
        goingThroughCrossroad = false;
    }

    void Update() {
        opMultiplier = opposing ? -1 : 1;

        // Rotation is rebuilt from defRot every frame with pitch and roll zeroed and yaw set to 0
        // or 180 by opposing, so any tilt or spin left by physics is discarded.
        Vector3 r = transform.rotation.eulerAngles - defRot;
        //x
        if (r.x > 180f) {
            r.x -= 360f;
        }
        if (Mathf.Abs(r.x) > 5f) {
            r.x = Mathf.Lerp(r.x, 0, 10f * Time.deltaTime);
        }
        r.x = 0;
        r.y = opposing ? 180 : 0;
        r.z = 0;
        transform.eulerAngles = r + defRot;
        rb.angularVelocity = Vector3.zero;


        // Zero is exempt from the minimum clamp because it marks the stopped state set by
        // ChangeLine and by crossroad holds.
        if (mySpeed > maxSpeed) { mySpeed = maxSpeed; }
        if (mySpeed < minSpeed && mySpeed != 0) { mySpeed = minSpeed; }

        Vector3 v = transform.forward * mySpeed;
        if ((mySpeed == 0) || stopCar) { v = Vector3.zero; }
        // Opposing cars face 180 degrees, so their forward z is negative; this flip makes the sign
        // of z match opMultiplier whenever the facing disagrees.
        if ((opMultiplier * v.z) < 0) {
            v.z = -v.z;
        }
        // Velocity eases toward the target at rate 15 per second instead of jumping, which smooths
        // stops and starts.
        veloc = Vector3.Lerp(veloc, v, 15f * Time.deltaTime);
        transform.position += veloc * Time.deltaTime;
        // Movement is applied to the transform, so the rigidbody's own velocity is cleared to keep
        // physics from adding to it.
        rb.velocity = Vector3.zero;

        if (stopCar) { anim.SetBool("dead", true); }
        Vector3 pos = transform.position;
        // x eases toward the lane centre, and once it is within one unit the turn signals are
        // cleared and avoiding is reset, which lets ChangeLine act again.
        myX = Mathf.Lerp(pos.x, supposedX, changeLineSpeed * Time.deltaTime);
        pos.x = myX;
        if (Mathf.Abs(pos.x - supposedX) < 1f) {
            anim.SetBool("turnRight", false);
            anim.SetBool("turnLeft", false);
            avoiding = false;
        }
        float y = gameManagerInstance.GetPointOnRoad(transform.position).y + offsetY;
        // With a factor of 1 the lerp lands exactly on the road height plus offsetY.
        pos.y = Mathf.Lerp(pos.y, y, 1f);

        // Opposing cars that carry OpposingCarScript are destroyed when they pass below minZ
        // instead of wrapping.
        if (pos.z < minZ && opposing && GetComponent<OpposingCarScript>()) {
            Destroy(gameObject);
        }

        // Other cars wrap: passing maxZ puts them at minZ and passing minZ puts them at maxZ, so
        // the lane loops.
        if (pos.z > maxZ) {
            pos.z = minZ;
        }
        if (pos.z < minZ) {
            pos.z = maxZ;
        }
        transform.position = pos;

        // Wheels spin at the nominal speed, not the smoothed veloc.
        foreach (WheelSpinScript wh in myWheels) {
            wh.mySpeed = mySpeed;
        }

        //co sie dzieje jak nie jestem na skrzyżowaniu??
        if (!isAtCrossroad) {
            int layerMask = 1 << 9;//9 to traffic
            RaycastHit hit;
            // The forward probe starts 1 unit up and avoidCarsOffset ahead, reaching
            // avoidCarsDistance; a CrossroadCar or OpposingCar ahead forces a lane change, or a
            // stop when both sides are blocked.
            if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 1, transform.position.z) + transform.forward * avoidCarsOffset, transform.forward, out hit, avoidCarsDistance, layerMask)) {
                if (hit.transform.CompareTag("CrossroadCar") || hit.transform.CompareTag("OpposingCar")) {
                    ChangeLine(true);
                    carLog += "change(traffic);";
                }
            }
            else {
                //nic nie ma
                if (mySpeed == 0) {
                    // With the way clear, a car stopped by ChangeLine gets a fresh random speed,
                    // and a car that has passed a crossroad returns to normal driving.
                    mySpeed = Random.Range(minSpeed, maxSpeed);
                }
                if (goingThroughCrossroad) { goingThroughCrossroad = false; }
            }
        }
        if (isAtCrossroad) {
            if (!goingThroughCrossroad) {
                // Until it is released, a car inside a crossroad trigger is held at speed zero
                // every frame.
                mySpeed = 0;
            }
            // OnTriggerEnter sets myCrossroad together with isAtCrossroad, so it is filled in
            // here.
            CrossroadScript cs = myCrossroad.GetComponent<CrossroadScript>();

            int layerMask = 1 << 9;//9 to traffic
            RaycastHit hit;
            // At a crossroad only CrossroadCar hits trigger a lane change.
            if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 1, transform.position.z) + transform.forward * avoidCarsOffset, transform.forward, out hit, avoidCarsDistance, layerMask)) {
                if (hit.transform.CompareTag("CrossroadCar")) {
                    ChangeLine(true);
                    carLog += "change(traffic);";
                }
            }

            //jestem na skrzyżowaniu:
            //jesli mam zielone światło i mogę jechać - pojade sobie
            //jesli mam czerwone światło - nie pojade
            if ((cs.trafficGreen && cs.carsCanGo) || goingThroughCrossroad) {
                // The release probe starts at world z plus avoidCarsOffset and reaches four lanes
                // further than the forward probe, so lineSize 3 adds 12 units. Only a hit whose
                // root is tagged EnemyCar keeps the car waiting.
                Vector3 posy = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z + avoidCarsOffset);
                if (Physics.Raycast(posy, transform.forward, out hit, avoidCarsDistance + (lineSize * 4f), layerMask)) {
                    if (hit.transform.root.CompareTag("EnemyCar")) {
                        //nie ruszaj sie
                    }
                    else {
                        //jednak pojade - ktos wyjezdza
                        goingThroughCrossroad = true;
                        // Clearing isAtCrossroad ends the hold, and goingThroughCrossroad skips
                        // the light check until a clear forward ray resets it.
                        isAtCrossroad = false;
                        mySpeed = mySpeed == 0 ? Random.Range(minSpeed, maxSpeed) : mySpeed;
                        // In this branch an OpposingCarScript, when present, is told that the
                        // crossroad was entered.
                        if (gameObject.GetComponent<OpposingCarScript>()) {
                            gameObject.GetComponent<OpposingCarScript>().EnteredCrossroad();
                        }
                    }
                }
                else {
                    //nic mi nie przeszkadza - pedze
                    goingThroughCrossroad = true;
                    isAtCrossroad = false;
                    mySpeed = mySpeed == 0 ? Random.Range(minSpeed, maxSpeed) : mySpeed;
                }
            }
        }


        // The debug log is emptied once it passes 100 characters, so it stays short.
        if (carLog.Length > 100) {
            carLog = string.Empty;
        }

        // Every 30th frame, a car whose x exceeds the player car's x by more than 80 is
        // deactivated rather than destroyed.
        if (car && Time.frameCount % 30 == 0) {
            if (transform.position.x > car.transform.position.x + 80) {
                gameObject.SetActive(false);
            }
        }

        // A car found on a road piece without CrossroadScript has left the crossroad area and is
        // destroyed; a null road lookup keeps it.
        GameObject road = gameManagerInstance.GetRoadAtPosition(transform.position);
        if (road && !road.GetComponent<CrossroadScript>()) {
            Destroy(gameObject);
        }
    }

    void LineChanged() {
        if (opposing) { //tylko dwie linie wtedy macie
            line = line < 0 ? 0 : line > 1 ? 1 : line;
        } else {
            line = line < 2 ? 2 : line > lineCount - 1 ? lineCount - 1 : line; //te 2, zeby nie jeździły po pobocza :D
        }
        float li = (line - (lineCount / 2f) + 0.5f);
        supposedX = li * lineSize + defX;
    }

    void ChangeLine() {
        ChangeLine(false);
    }

    /// <summary>
    /// Returns at once while a previous change is still in progress. Within 0.5 s of the last
    /// change, or below speed 1, the car stops instead: a change at 10.2 s blocks further changes
    /// until 10.7 s.
    /// </summary>
    void ChangeLine(bool mustChange) { //zmiana linii - a gdy mustchange equals TRUE, samochód musi zmienić linie - wziac kierunek albo zajebac posrod dwoch :)
        if (avoiding) { return; }

        if ((Time.time - lastChangedLine) < 0.5f || mySpeed < 1) { mySpeed = 0; return; }
        bool canChangeLineL = true;
        bool canChangeLineR = true;
        int chosenDirection = 0;
        int layerMask = 1 << 9;
        // Each side probe starts one lane to that side, carDetectionLength ahead and 1 unit up,
        // and casts backward over twice that length; any traffic-layer hit blocks that side.
        RaycastHit hitR = new RaycastHit();
        //prawa strona
        if (line == lineCount - 1) { canChangeLineR = false; } //jestem w skrajnej linii z prawej
        if (opposing && line == 1) { canChangeLineR = false; }
        else if (Physics.Raycast(transform.position + transform.right * lineSize + transform.forward * carDetectionLength + transform.up * 1, -transform.forward, out hitR, carDetectionLength * 2, layerMask)) { canChangeLineR = false; }
        //lewa strona:

        RaycastHit hitL = new RaycastHit();
        if (line == 0) { canChangeLineL = false; } //jestem w skrajnej linii z lewej
        if (!opposing && line == 2) { canChangeLineL = false; }
        else if (Physics.Raycast(transform.position - transform.right * lineSize + transform.forward * carDetectionLength + transform.up * 1, -transform.forward, out hitL, carDetectionLength * 2, layerMask)) { canChangeLineL = false; }

        if (canChangeLineL && canChangeLineR && chosenDirection == 0) {
            //co chwile zmienia kierunek :/
            chosenDirection = 1 - (Random.Range(0, 2) * 2);
            carLog += "both;";
        }
        else if (canChangeLineL && chosenDirection == 0) {
            chosenDirection = -1;
            carLog += "left;";
        }
        else if (canChangeLineR && chosenDirection == 0) {
            chosenDirection = 1;
            carLog += "right;";
        }
        else if (!canChangeLineR && !canChangeLineL && mustChange && chosenDirection == 0) {
            mySpeed = 0;
            carLog += "stop;";
        }
        if (chosenDirection != 0) {
            // Sides were probed in the car's own frame and an opposing car faces the other way, so
            // the direction is negated to move the world lane index.
            chosenDirection *= opMultiplier;
            avoiding = true;
            line += chosenDirection;
            LineChanged();
            // The timestamp starts the cooldown, and avoiding stays true until Update finds the
            // car within one unit of the new lane.
            lastChangedLine = Time.time;
            if (anim) {
                if (chosenDirection == -1) { anim.SetBool("turnLeft", true); }
                else if (chosenDirection == 1) { anim.SetBool("turnRight", true); }
            }
        }
    }

    /// <summary>
    /// Normal cars start waiting at CrossroadTrigger and are released at CrossroadTriggerExit,
    /// while opposing cars use the same two triggers the other way round. The trigger's root object
    /// is taken as the crossroad.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (!opposing && other.gameObject.CompareTag("CrossroadTrigger")) {
            isAtCrossroad = true;
            goingThroughCrossroad = false;
            myCrossroad = other.transform.root.gameObject;
        }
        if (opposing && other.gameObject.CompareTag("CrossroadTriggerExit")) { //this one is for opposing cars, cuz of rightside driving
            isAtCrossroad = true;
            goingThroughCrossroad = false;
            myCrossroad = other.transform.root.gameObject;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (!opposing && other.gameObject.CompareTag("CrossroadTriggerExit")) {
            isAtCrossroad = false;
        }
        if (opposing && other.gameObject.CompareTag("CrossroadTrigger")) { //this one is for opposing cars, cuz of rightside driving
            isAtCrossroad = false;
        }

        // Leaving any CarTrigger asks ScoreScript for a near-miss check, whichever way the car
        // drives.
        if (other.gameObject.CompareTag("CarTrigger")) {
            //nearmiss
            ScoreScript.instance.CheckForNearMiss();
        }
    }

    private void OnCollisionEnter(Collision collision) {
    }

    /// <summary>
    /// The red line shows the forward probe, lengthened by four lanes while the car is held at a
    /// crossroad; the yellow lines show the two side probes from ChangeLine.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.color = Color.red;
        //cross obstacles:
        Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y + 1, transform.position.z) + transform.forward * avoidCarsOffset, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z) + (transform.forward * ((isAtCrossroad && !goingThroughCrossroad) ? lineSize * 4f : 0))
            + transform.forward * (avoidCarsOffset + avoidCarsDistance));

        //change line:
        Gizmos.color = Color.yellow;
        var pos = transform.position + transform.right * lineSize + transform.forward * carDetectionLength + transform.up * 1;
        Gizmos.DrawLine(pos,
            pos - (transform.forward * (carDetectionLength * 2)));
        pos = transform.position - transform.right * lineSize + transform.forward * carDetectionLength + transform.up * 1;
        Gizmos.DrawLine(pos,
pos - (transform.forward * (carDetectionLength * 2)));
    }
}
