/*
 * While the magnet powerup is active, items within the shop's magnet distance move toward the car,
 * faster the closer they are: each second they move (distance - dist) * speed.
 */
using UnityEngine;

public class PulledByMagnetScript : MonoBehaviour
{
	private float distance;
	public float speed;
	private GameObject car;
	private bool magnetActive;

	void Start(){
		car = GameObject.FindGameObjectWithTag("Car");
		distance = ShopPowerupScript.instance.magnet.GetMagnetDistance();
	}

	void Update(){
		if(magnetActive){
			float dist = Vector3.Distance(car.transform.position, transform.position);
			if(dist < distance){
				Vector3 dirToCar = (car.transform.position - transform.position).normalized;

				float p = distance - dist;

				transform.position += dirToCar * p * speed * Time.deltaTime;
			}
		}
	}

	public void MagnetStateChanged(){
		// Re-reads the active list whenever it is notified.
		magnetActive = PowerupsScript.instance.pwrNames.Contains("magnet");
	}
}
