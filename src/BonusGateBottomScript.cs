/*
 * Knocks a gate's lower part loose when the car reaches it. This happens either through a trigger
 * from a layer-9 collider tagged CarTrigger or through a collision with an object carrying
 * DriveScript. The part's rigidbody turns non-kinematic and gets an impulse explosion centred on
 * the car.
 */
using UnityEngine;

public class BonusGateBottomScript : MonoBehaviour {
    [SerializeField] protected BonusGateScript _bonusGateScript;
    [SerializeField] protected Rigidbody _myRigidbody;

    private void OnTriggerEnter(Collider other)
    {
        if (_bonusGateScript != null && _bonusGateScript.pickable && other.gameObject.layer == 9 && other.CompareTag("CarTrigger"))
        {
            _bonusGateScript.pickable = false;
        }

        if (other.gameObject.layer == 9 && other.CompareTag("CarTrigger") && _myRigidbody != null)
        {
            _myRigidbody.isKinematic = false;
            _myRigidbody.AddExplosionForce(1000f, other.gameObject.transform.position, 10.0f, 0.1f, ForceMode.Impulse);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Unlike the trigger path, a collision only launches the body while the linked gate is
        // still pickable. It also marks the gate unpickable so it can't be scored.
        if (_bonusGateScript != null && _bonusGateScript.pickable && collision.gameObject.GetComponent<DriveScript>())
        {
            _bonusGateScript.pickable = false;
            if (_myRigidbody != null)
            {
                _myRigidbody.isKinematic = false;
                _myRigidbody.AddExplosionForce(1000f, collision.gameObject.transform.position, 10.0f, 0.1f, ForceMode.Impulse);
            }
        }
    }

}
