/*
 * Controls one car model in a lineup, where the static carSelected picks which myId is shown.
 * Before driving starts, the selected model slides to local z 0 and the others slide to -15,
 * hiding their children once they arrive. During driving, the body rolls with frame-to-frame z
 * movement, and DriveScript's pedal state drives the brake, tyre-particle and body-color effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCarModelScript : MonoBehaviour
{
	public int myId;
	public static int carSelected;
	private int lastCarSelected;
	private float myLocalZ;
	private bool nowChanged;
	public ParticleSystem nitroParticles;

	float lastTiltMultiplier = 1;
	float lastPosZ;
	float lastZChange;
	public float tiltMultiplier;
	private Vector3 defRot;
	public Transform carBody;
	bool lastTiltGoingDown = false;

	public GameObject smallTurboParticles;
	public GameObject bigTurboParticles;

	public bool changeColorOnLine;
	public Color colorOnLine = Color.white;
	public float colorChangeTime = 0.5f;
	float nowColorPercent = 0;
	public MeshRenderer mainBodyMeshRenderer;
	Material mainBodyMat;
	Color mainBodyMatDefColor;

	bool lastPedalUp;
	bool lastInstantPedal;
	public GameObject breakingObject;

	private List<MeshRenderer> steerlights;
	WheelSpinScript[] myWheels;

	// Start is called before the first frame update
	void Start() {
		defRot = carBody.localEulerAngles;
		lastPosZ = carBody.position.z;
		lastTiltMultiplier = 1;
		NitroChange(false);
		carSelected = PlayerPrefs.GetInt("CarSelected");
		// This offset makes the first Update see a mismatch and run CarsChanged again.
		lastCarSelected = carSelected + 1;
		CarsChanged();
		if (mainBodyMeshRenderer) {
			mainBodyMat = mainBodyMeshRenderer.material;
			mainBodyMatDefColor = mainBodyMat.color;
		}
		steerlights = new List<MeshRenderer>();
		foreach (MeshRenderer item in GetComponentsInChildren<MeshRenderer>()) {
			if (item.CompareTag("Steerlight")) {
				steerlights.Add(item);
			}
		}

		myWheels = GetComponentsInChildren<WheelSpinScript>(true);
	}

	// Update is called once per frame
	void Update() {
		if (DriveScript.instance.startedDriving) {
			var pos = carBody.position;
			float zPositionChange = pos.z - lastPosZ;
			// A jump of more than 0.1 in the per-frame z step starts a tilt pulse. The multiplier
			// goes to 2, falls at 10 per second until it is below 0.5, then climbs at 5 per second
			// back to 1.
			if (Mathf.Abs(zPositionChange - lastZChange) > .1f) {
				lastTiltMultiplier = 2;
				lastTiltGoingDown = true;
			}
			if (lastTiltGoingDown && lastTiltMultiplier != 1) {
				lastTiltMultiplier -= Time.deltaTime * 10;
				if (lastTiltMultiplier < .5f) {
					lastTiltGoingDown = false;
				}
			} else {
				lastTiltMultiplier += Time.deltaTime * 5;
				if (lastTiltMultiplier >= 1f) {
					lastTiltMultiplier = 1;
					lastTiltGoingDown = true;
				}
			}
			var carModelRot = carBody.localEulerAngles;
			carModelRot.y = defRot.y;
			carModelRot.x = defRot.x;
			// Euler angles read back in the range 0 to 360; mapping them to -180 to 180 keeps the
			// Lerp from swinging the long way round.
			if (carModelRot.z > 180) {
				carModelRot.z -= 360;
			}
			// Target roll is the z step times tiltMultiplier, plus a pulse term signed by the
			// step's direction. For a step of 0.2, a tiltMultiplier of 10 and a pulse of 2, that
			// gives 2 + 10 = 12 degrees.
			carModelRot.z = Mathf.Lerp(carModelRot.z, zPositionChange * tiltMultiplier +
				(lastTiltMultiplier - 1) * tiltMultiplier * zPositionChange / Mathf.Abs(zPositionChange), Time.deltaTime * 10);
			// A zero z step makes the sign term 0/0, which yields NaN, so the rotation for that
			// frame is skipped.
			if (!float.IsNaN(carModelRot.z))
				carBody.localEulerAngles = carModelRot;
			lastPosZ = pos.z;
			lastZChange = zPositionChange;
		}
		if (lastCarSelected != carSelected) {
			CarsChanged();
			lastCarSelected = carSelected;
		}

		if (!mainBodyMat && mainBodyMeshRenderer) {
			mainBodyMat = mainBodyMeshRenderer.material;
		}
		if (mainBodyMat) {
			if (DriveScript.instance.pedalUp || DriveScript.instance.instantPedal) {
				if (changeColorOnLine)
					mainBodyMat.color = Color.Lerp(mainBodyMat.color, colorOnLine, 5 * Time.deltaTime);
				// nowColorPercent ramps between 0 and 1 over colorChangeTime seconds and feeds the
				// shader's _SecondTexChange blend.
				nowColorPercent += Time.deltaTime / colorChangeTime;
			} else {
				if (changeColorOnLine)
					mainBodyMat.color = Color.Lerp(mainBodyMat.color, mainBodyMatDefColor, 5 * Time.deltaTime);
				nowColorPercent -= Time.deltaTime / colorChangeTime;
			}
			nowColorPercent = Mathf.Clamp01(nowColorPercent);
			mainBodyMat.SetFloat("_SecondTexChange", nowColorPercent);
		}
		// Wheel particles react only to changes in pedalUp: the rising edge plays them and the
		// falling edge stops them.
		if (DriveScript.instance.pedalUp && DriveScript.instance.pedalUp != lastPedalUp) {
			foreach (var wheel in myWheels) {
				foreach (var particle in wheel.transform.parent.gameObject.GetComponentsInChildren<ParticleSystem>()) {
					if (!particle.isPlaying)
						particle.Play();
				}
			}
		} else if (DriveScript.instance.pedalUp != lastPedalUp) {
			foreach (var wheel in myWheels) {
				foreach (var particle in wheel.transform.parent.gameObject.GetComponentsInChildren<ParticleSystem>()) {
					if (particle.isPlaying)
						particle.Stop();
				}
			}
		}


		if (breakingObject) {
			// The brake object shows while the pedal is down, the speed differs from
			// carNotOnLineSpeed, and instantPedal is off.
			bool activate = (!DriveScript.instance.pedalUp && DriveScript.instance.nowSpeed != DriveScript.instance.carNotOnLineSpeed);
			activate = activate && !DriveScript.instance.instantPedal;
			breakingObject.SetActive(activate);
			
		}

		lastPedalUp = DriveScript.instance.pedalUp;
		lastInstantPedal = DriveScript.instance.instantPedal;
		// Everything below runs only before driving starts.
		if (DriveScript.instance.startedDriving)
			return;

		var locPos = transform.localPosition;
		var lastZ = locPos.z;
		locPos.z = Mathf.Lerp(locPos.z, myLocalZ, 5 * Time.deltaTime);
		transform.localPosition = locPos;
		foreach (var wheel in myWheels) {
			// Each wheel's speed is set to the model's local z velocity for this frame.
			wheel.mySpeed = (locPos.z - lastZ) / Time.deltaTime;
		}
		// Children are toggled once per selection change, when the slide is within 0.1 of its
		// target or the target is 0, so the selected model appears immediately.
		if ((Mathf.Abs(locPos.z - myLocalZ) < .1f) || myLocalZ == 0) {
			if (!nowChanged) {
				EnableChildren(carSelected == myId);
				nowChanged = true;
			}
		}
	}

	public void NitroChange(bool enabled) {
		if (enabled) {
			// With three or fewer bonus gates, running turbo particles are stopped first. Then
			// fewer than three gates plays the small set, exactly three plays the big set, and
			// more than three plays none.
			if (ScoreScript.instance.bonusGateCount <= 3) {
				NitroChange(false);
			}
			foreach (var particle in ScoreScript.instance.bonusGateCount < 3 ? smallTurboParticles.GetComponentsInChildren<ParticleSystem>() :
				ScoreScript.instance.bonusGateCount == 3 ? bigTurboParticles.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0])
				particle.Play();
		} else {
			foreach (var particle in gameObject.GetComponentsInChildren<ParticleSystem>()) {
				if (particle.CompareTag("CarTurboParticle"))
					particle.Stop();
			}
		}
	}
	public void GameStarted() {
		EnableChildren(carSelected == myId);
		var lPos = transform.localPosition;
		lPos.z = myLocalZ;
		transform.localPosition = lPos;
	}
	private void EnableChildren(bool enable) {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(enable);
		}
	}
	private void CarsChanged() {
		myLocalZ = carSelected == myId ? 0 : -15;
		nowChanged = false;
		NitroChange(DriveScript.instance.instantPedal);
	}
}
