/*
 * Destroys objects that end up far from the player car, and does nothing after game over. Every
 * 100th frame, an object with EnemyCarScript is destroyed once its x exceeds the player's by
 * metersBehindPlayer or its absolute y exceeds the player's by that margin. An object whose
 * OnroadObjectsScript has spawnedNext is destroyed once its x reaches 0.
 */
using UnityEngine;

public class DisableBehindPlayerScript : MonoBehaviour {
    Transform car;
    public float metersBehindPlayer;
    bool isEnemy;

    OnroadObjectsScript oos;
    DriveScript dsInstance;

    void Start() {
        car = GameObject.FindGameObjectWithTag("Car").transform;
        if (GetComponent<EnemyCarScript>()) {
            isEnemy = true;
        }
        oos = gameObject.GetComponent<OnroadObjectsScript>();
        dsInstance = DriveScript.instance;
    }
    void Update() {
        if (dsInstance.gameOver) {
            return;
        }
        if (Time.frameCount % 100 == 0 && isEnemy) {
            if ((transform.position.x > car.position.x + metersBehindPlayer) || (Mathf.Abs(transform.position.y) > Mathf.Abs(car.position.y) + metersBehindPlayer)) {
                Destroy(gameObject);
            }
        }
        if (oos && oos.spawnedNext) {
            if (transform.position.x >= 0) {
                Destroy(gameObject);
            }
        }
    }
}
