using System.Collections.Generic;
using UnityEngine;

public class PathDrawerScript : MonoBehaviour
{
    public bool drawPath;
    public float drawTime;
    private bool lastDraw;
    private List<Vector3> positionsR;
    private List<Vector3> positionsL;
    public GameObject pathDrawerR, pathDrawerL;
    public GameObject wheelR, wheelL;

    LineRenderer lrR, lrL;
    GameManagerScript gm;
    public Vector3 offset;
    // Start is called before the first frame update
    void Start()
    {
        positionsR = new List<Vector3>();
        positionsL = new List<Vector3>();
        lrR = pathDrawerR.GetComponent<LineRenderer>();
        lrL = pathDrawerL.GetComponent<LineRenderer>();
        gm = GameManagerScript.instance;
    }

    // Update is called once per frame
    void Update() {
        if (drawPath) {
            // One point is added per frame, and a new skid starts a new trail.
            if (!lastDraw)
                ResetDrawers();
            positionsR.Add(gm.GetPointOnRoad(wheelR.transform.position) + offset);
            positionsL.Add(gm.GetPointOnRoad(wheelL.transform.position) + offset);

            lrR.positionCount = positionsR.Count;
            lrR.SetPositions(positionsR.ToArray());
            lrL.positionCount = positionsL.Count;
            lrL.SetPositions(positionsL.ToArray());
        }
        lastDraw = drawPath;
    }

    public void StartDrawing() {
        // Cancels the pending stop so that a new skid extends the drawing time instead of being
        // cut short.
        CancelInvoke();
        drawPath = true;
        // Update, which clears the old trail when a new skid starts, does not run while this
        // component is disabled.
        if (!enabled)
            ResetDrawers();
        Invoke("DisableDrawing", drawTime);
        Debug.Log("Enabling");
    }
    private void DisableDrawing() {
        Debug.Log("Disabling");
        drawPath = false;
        // Ending the skid also clears the oil state on DriveScript.
        GetComponent<DriveScript>().onOil = false;
    }

    public void ResetDrawers() {
        positionsR.Clear();
        positionsL.Clear();
        lrR.positionCount = 0;
        lrL.positionCount = 0;
    }
}
