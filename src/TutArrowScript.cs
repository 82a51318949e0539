using UnityEngine;

public class TutArrowScript : MonoBehaviour
{
    public static TutArrowScript instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void MyStart()
    {
    }

    public void UpdateArrow()
    {
    }

    public void CheckTutStage()
    {
    }
}
