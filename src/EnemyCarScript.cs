using UnityEngine;

public class EnemyCarScript : MonoBehaviour
{
    public float maxSpeed;
    public float minSpeed;
    public float mySpeed;
    public int line;
    public bool opposing;
    public float avoidCarsOffset;
    public float avoidCarsDistance;
    [HideInInspector]
    public bool undestroyableCar;
    [HideInInspector]
    public bool collided, collidedWithPlayer, beingDestroyed;

    public void MyStart()
    {
    }

    public void LineChanged()
    {
    }

    public void StartDestroyingCar()
    {
    }
}
