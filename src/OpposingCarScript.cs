/*
 * Moves a car along a circular turn at a crossroad and passes control between movement components
 * at each stage. CrossroadCarScript drives the car until it crosses the crossroad's z line. This
 * script then bends it along an arc, and EnemyCarScript takes over once the car passes the
 * center's x. A later arc returns it to CrossroadCarScript in opposing mode, after which this
 * script disables itself. Speed and line number are copied across at each handoff.
 */
using UnityEngine;
[RequireComponent(typeof(CrossroadCarScript), typeof(EnemyCarScript))]
public class OpposingCarScript : MonoBehaviour {
	private bool enteredCrossroad;
	private bool leftCrossroad;
	private bool curving;
	public float mySpeed;
	public Vector3 veloc;
	[SerializeField]
	private int line;
	public Vector3 defRot;
	public Vector3 crossroadCenter = new Vector3(-26.45f, 0, -11);
	public Vector3 secondCrossroadCenter = new Vector3(-48.45f, 0, -11);
	private float lineR = 5.75f;
	[HideInInspector]
	public bool stopCar;
	private Animator anim;
	private GameManagerScript gameManagerInstance;
	Rigidbody rb;

	[HideInInspector]
	public GameObject myCrossroad;

	[HideInInspector]
	public Vector3 defaultPos;

	public void Start() {
		this.enabled = true;
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		gameManagerInstance = GameManagerScript.instance;
		// Both centers are reassigned here, so values set in the Inspector for these fields do not
		// survive Start.
		crossroadCenter = new Vector3(-26.45f, 0, -11);
		secondCrossroadCenter = new Vector3(-48.45f, 0, -11);
		myCrossroad = gameManagerInstance.GetRoadAtPosition(transform.position);
		enteredCrossroad = false;
		leftCrossroad = false;


		// The car starts in CrossroadCarScript's non-opposing mode with EnemyCarScript off. A
		// spawner may also call Start directly, which resets this same state.
		GetComponent<CrossroadCarScript>().opposing = false;
		GetComponent<CrossroadCarScript>().enabled = true;
		GetComponent<CrossroadCarScript>().MyStart();
		GetComponent<EnemyCarScript>().enabled = false;
	}

	// Update is called once per frame
	void Update() {
		var newRoad = gameManagerInstance.GetRoadAtPosition(transform.position);
		// Any road block under the car that is not two-sided removes the car.
		if (newRoad && !newRoad.GetComponent<BlokInfoScript>().twoSidedRoad) {
			Destroy(gameObject);
		}
		if (!enteredCrossroad && !leftCrossroad && myCrossroad) {
			// Entry happens once the car moves past the crossroad's center z, measured as the
			// local center plus the crossroad object's world position.
			if (transform.position.z > crossroadCenter.z + myCrossroad.transform.position.z) {
				EnteredCrossroad();
			}
		}
		if (enteredCrossroad && leftCrossroad && myCrossroad) {
			if (transform.position.x > crossroadCenter.x + myCrossroad.transform.position.x) {
				BackToCrossroad();
			}
		}

		if (curving) {
			if (mySpeed <= 0)
				mySpeed = Random.Range(GetComponent<CrossroadCarScript>().minSpeed, GetComponent<CrossroadCarScript>().maxSpeed);
			// Velocity eases toward forward speed. A speed of zero or less is first replaced with
			// a random value from CrossroadCarScript's range.
			veloc = Vector3.Lerp(veloc,
				transform.forward * mySpeed, 15 * Time.deltaTime);

			transform.position += veloc * Time.deltaTime;
			rb.velocity = Vector3.zero;
			var newPos = transform.position;
			var newPosNoHeight = newPos - crossroadCenter - myCrossroad.transform.position;
			newPosNoHeight = newPosNoHeight.normalized * (lineR + (line == 1 || line == 2 ? 3.5f : 0f));
			newPos = crossroadCenter + newPosNoHeight + myCrossroad.transform.position;
			var roadPoint = gameManagerInstance.GetPointOnRoad(transform.position);
			// With t set to 1, the Lerp returns the road height exactly.
			newPos.y = Mathf.Lerp(newPos.y, roadPoint.y, 1);

			transform.position = newPos;

			var rot = transform.rotation.eulerAngles - defRot;
			rot.x = 0;
			// Heading is the radius angle plus 90 degrees, which keeps the car tangent to the
			// circle; a radius pointing along +z gives a yaw of 90.
			rot.y = Mathf.Atan2(newPosNoHeight.x, newPosNoHeight.z) * Mathf.Rad2Deg + 90;
			rot.z = 0;
			transform.eulerAngles = rot + defRot;
			if (myCrossroad) {
				if (newPos.x > crossroadCenter.x + myCrossroad.transform.position.x && !leftCrossroad) {
					LeftCrossroad();
				}
			}
			if (myCrossroad) {
				if (newPos.z < crossroadCenter.z + myCrossroad.transform.position.z && leftCrossroad) {
					FinalCrossroad();
				}
			}
		}
		if (stopCar) {
			anim.SetBool("dead", true);
		}
	}

	public void EnteredCrossroad() {
		enteredCrossroad = true;
		mySpeed = GetComponent<CrossroadCarScript>().mySpeed;
		line = GetComponent<CrossroadCarScript>().line;
		GetComponent<CrossroadCarScript>().enabled = false;
		curving = true;
	}
	public void LeftCrossroad() {
		crossroadCenter = secondCrossroadCenter;
		leftCrossroad = true;
		curving = false;
		GetComponent<EnemyCarScript>().mySpeed = mySpeed;
		// Line numbers are mirrored for the other direction, so 1 becomes 2 and 0 becomes 3.
		GetComponent<EnemyCarScript>().line = 3 - line;
		GetComponent<EnemyCarScript>().opposing = true;
		GetComponent<EnemyCarScript>().enabled = true;
		GetComponent<EnemyCarScript>().MyStart();
		GetComponent<EnemyCarScript>().LineChanged();
		// Clearing the crossroad also stops the entry and return checks in Update, since both
		// require it.
		myCrossroad = null;
	}
	public void BackToCrossroad() {
		GetComponent<EnemyCarScript>().enabled = false;
		mySpeed = GetComponent<EnemyCarScript>().mySpeed;
		line = GetComponent<EnemyCarScript>().line;
		curving = true;
	}
	public void FinalCrossroad() {
		curving = false;
		leftCrossroad = false;
		GetComponent<CrossroadCarScript>().opposing = true;
		GetComponent<CrossroadCarScript>().mySpeed = mySpeed;
		GetComponent<CrossroadCarScript>().line = line;
		GetComponent<CrossroadCarScript>().MyStart();
		GetComponent<CrossroadCarScript>().defX = myCrossroad.transform.position.x + crossroadCenter.x +
			lineR + 3.5f * (line == 0 ? 1.5f : .5f);
		GetComponent<CrossroadCarScript>().enabled = true;
		this.enabled = false;
	}

}
