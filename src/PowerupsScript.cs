/*
 * Keeps the car's active powerups in four parallel lists (car object, UI icon, remaining seconds,
 * name) that share one index. Picking up a name that is already active adds time to its entry; a
 * new name spawns a car prefab and a canvas icon, re-spaces every entry and notifies listeners.
 * Each frame the timers count down, and an expired entry is removed from all four lists together
 * before the hack, magnet or shield listeners are told their state changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerupsScript : MonoBehaviour
{
	public static PowerupsScript instance = null;

	public GameObject pwrUI;

	public GameObject shieldPrefab;
	public Sprite shieldImg;
	public GameObject energyPrefab;
	public Sprite energyImg;
	public GameObject magnetPrefab;
	public Sprite magnetImg;
	public GameObject hackPrefab;
	public Sprite hackImg;

	public float distanceBetweenPowerUps;
	public float distanceBetweenUis;

	public Vector3 offset;

	private List<GameObject> myPowerups;

	private List<float> durations;
	public List<string> pwrNames;
	public List<GameObject> pwrUis;

	private DriveScript ds;

	public bool addShield;

	public GameObject canvas;

    /// <summary>
    /// Only the first instance becomes the shared one; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    private void Start(){
		ds = GameObject.FindGameObjectWithTag("Car").GetComponent<DriveScript>();
		myPowerups = new List<GameObject>();
		pwrUis = new List<GameObject>();
		durations = new List<float>();
		pwrNames = new List<string>();
	}

	void Update(){
		// Inspector toggle that grants a five-second shield once, then resets itself.
		if(addShield){
			PickedUpPowerup("shield", 5);
			addShield = false;
		}
		ManagePowerupsObjects();
	}

	public void ManagePowerupsObjects(){
		if(myPowerups.Count > 0){
			bool hasRemoved = false;

			for (int i = 0; i < myPowerups.Count; i++)
			{
				// Index i must address the same powerup in all four lists, so every removal below
				// drops entry i from each list.
				durations[i] -= Time.deltaTime;

				if(durations[i] <= 0){
					GameObject op = myPowerups[i];
					myPowerups.RemoveAt(i);
					Destroy(op);

					GameObject oui = pwrUis[i];
					pwrUis.RemoveAt(i);
					Destroy(oui);

					durations.RemoveAt(i);
					
					string n = pwrNames[i];
					pwrNames.RemoveAt(i);
					
					// Runs after the name is removed, so listeners that read pwrNames already see
					// the powerup as gone.
					RemovingPowerup(n);
					// Steps back so the entry that shifted into slot i is not skipped.
					i--;

					hasRemoved = true;
				}
			}
			if(hasRemoved)
				ManagePowerupsPositions();
		}
	}

	public void RemovingPowerup(string name){
		if(name == "hack"){
			foreach(CrossroadScript c in FindObjectsOfType(typeof(CrossroadScript))){
				c.HackChanged();
			}
		} else if(name == "magnet"){
			foreach(PulledByMagnetScript p in FindObjectsOfType(typeof(PulledByMagnetScript))){
				p.MagnetStateChanged();
			}
		} else if(name == "shield"){
			foreach(PlayerShieldScript ps in FindObjectsOfType(typeof(PlayerShieldScript))){
				ps.ShieldStateChanged();
			}
		}
	}

	public void AddingPowerup(string name){
		if(name == "hack"){
			foreach(CrossroadScript c in FindObjectsOfType(typeof(CrossroadScript))){
				c.HackChanged();
			}
		} else if(name == "magnet"){
			foreach(PulledByMagnetScript p in FindObjectsOfType(typeof(PulledByMagnetScript))){
				p.MagnetStateChanged();
			}
		} else if(name == "shield"){
			foreach(PlayerShieldScript ps in FindObjectsOfType(typeof(PlayerShieldScript))){
				ps.ShieldStateChanged();
			}
		}
	}

	public void ManagePowerupsPositions(){
		for (int i = 0; i < myPowerups.Count; i++)
		{
			myPowerups[i].transform.SetParent(ds.gameObject.transform);
			// Centers the row on the car: with three powerups offsetMid is -1, 0 and 1; with two
			// it is -0.5 and 0.5.
			float offsetMid = i - myPowerups.Count / 2f + 0.5f;
			float off = offsetMid * distanceBetweenPowerUps;

			Vector3 off3 = offset;
			off3.x = off;

			myPowerups[i].transform.localPosition = off3;

			Vector3 uiPos = pwrUis[i].GetComponent<RectTransform>().position;
			// Icons form a row starting at x = -50, spaced distanceBetweenUis apart, at height
			// 200.
			uiPos.x = -50 + i * distanceBetweenUis;
			uiPos.y = 200;

			pwrUis[i].GetComponent<RectTransform>().anchoredPosition = uiPos;
		}
	}

	public void PickedUpPowerup(string name, float duration){
		// An active name only has its timer, car object and icon extended by duration, so no
		// second entry is created.
		if(pwrNames.Contains(name)){
			//Create timer ontop of initial
			for (int i = 0; i < myPowerups.Count; i++)
			{
				if(pwrNames[i] == name){
					durations[i] += duration;

					if(myPowerups[i].GetComponent<CarPowerupScript>()){
						myPowerups[i].GetComponent<CarPowerupScript>().myDuration += duration;
					}
					if(pwrUis[i].GetComponent<UIPowerupScript>()){
						pwrUis[i].GetComponent<UIPowerupScript>().AddDuration(duration);
					}
				}
			}
		} else {
			//Create new

			bool error = false;
			GameObject prefab = shieldPrefab;
			Sprite img = shieldImg;

			// An unknown name logs a message and adds nothing.
			switch (name){
				case "shield":
					prefab = shieldPrefab;
					img = shieldImg;
				break;

				case "energy":
					prefab = energyPrefab;
					img = energyImg;
				break;

				case "magnet":
					prefab = magnetPrefab;
					img = magnetImg;
				break;

				case "hack":
					prefab = hackPrefab;
					img = hackImg;
				break;

				default:
					error = true;
					Debug.Log("Invalid powerup name: " + name);
				break;
			}

			if(!error){
				GameObject obj = Instantiate(prefab, offset, prefab.transform.rotation, ds.gameObject.transform);
				if(obj.GetComponent<CarPowerupScript>()){
						obj.GetComponent<CarPowerupScript>().myDuration = duration;
					}

				GameObject ui = Instantiate(pwrUI, offset, pwrUI.transform.rotation, canvas.transform);
				ui.transform.SetAsFirstSibling();
				if(ui.GetComponent<UIPowerupScript>()){
						ui.GetComponent<UIPowerupScript>().AddDuration(duration);
						ui.GetComponent<UIPowerupScript>().SetImage(img);
					}
				
				pwrUis.Add(ui);
				myPowerups.Add(obj);
				durations.Add(duration);
				pwrNames.Add(name);

				ManagePowerupsPositions();

				// Runs after the lists are updated, so listeners that check pwrNames see the new
				// powerup.
				AddingPowerup(name);
			}
		}
	}
}
