/*
 * Gives the player a shield collider that knocks away enemy, crossroad and opposing cars while the
 * powerup list contains shield. The static instance is set in Awake. ShieldStateChanged syncs the
 * collider and renderer with that list at Start and whenever it is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerShieldScript : MonoBehaviour
{
    public static PlayerShieldScript instance;
    private MeshRenderer mr;
    private CapsuleCollider col;

    public List<string> killedCars;

    public GameObject scoreTextAdd;

    private void Awake() {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        mr = GetComponent<MeshRenderer>();
        col = GetComponent<CapsuleCollider>();
        ShieldStateChanged();
        killedCars = new List<string>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void ShieldStateChanged() {
        bool isEnabled = PowerupsScript.instance.pwrNames.Contains("shield");
        if(col)
            col.enabled = isEnabled;
        if(mr)
            mr.enabled = isEnabled;
    }

    private void OnTriggerEnter(Collider other) {
        // Colliders with these two names are ignored.
        if (new List<string>() { "CarDetector", "backCollider" }.Contains(other.gameObject.name))
            return;
        if (other.transform.root.CompareTag("EnemyCar") || other.transform.root.CompareTag("CrossroadCar") || other.transform.root.CompareTag("OpposingCar")) {
            if (!other.transform.CompareTag("CarDetector")) {
                var dstr = other.transform.root.gameObject;
                var opcrSc = dstr.GetComponent<OpposingCarScript>();
                // The opposing-car script is disabled before the undestroyable check, so an
                // undestroyable car still loses it.
                if(opcrSc)
                    opcrSc.enabled = false;
                var ecsc = dstr.GetComponent<EnemyCarScript>();
                if (ecsc) {
                    if(ecsc.undestroyableCar)
                        return;
                    ecsc.StartDestroyingCar();
                }
                var crrosc = dstr.GetComponent<CrossroadCarScript>();
                if (crrosc)
                    crrosc.enabled = false;
                var rb = dstr.GetComponent<Rigidbody>();
                rb.isKinematic = false;
                // The impulse scales with player speed; at half of totalMaxSpeed it is 150000. It
                // is pushed from the player position with a random offset inside a unit sphere,
                // over a radius of 10.
                rb.AddExplosionForce(100000 * (1 + DriveScript.instance.nowSpeed / DriveScript.instance.totalMaxSpeed), DriveScript.instance.transform.position + Random.insideUnitSphere, 10f, 0, ForceMode.Impulse);
                rb.useGravity = true;

                CameraEffectsScript.instance.StartShake(.1f);

                // Keying by instance ID means each car lowers the bonus fill at most once.
                if (!killedCars.Contains(dstr.GetInstanceID().ToString())) {
                    killedCars.Add(dstr.GetInstanceID().ToString());
                    BonusFillScript.instance.AddValue(-1);
                }

                
            }
        }
    }
}
