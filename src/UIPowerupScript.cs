using UnityEngine;

public class UIPowerupScript : MonoBehaviour
{
    public void AddDuration(float duration)
    {
    }

    public void SetImage(Sprite image)
    {
    }
}
