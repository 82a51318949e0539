using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The icon of an active powerup: its image and the seconds it has left.
/// </summary>
public class UIPowerupScript : MonoBehaviour
{
    public Text timeText;
    float duration;

    void Update()
    {
        duration -= Time.deltaTime;
        timeText.text = Mathf.CeilToInt(Mathf.Max(duration, 0f)).ToString();
    }

    public void AddDuration(float duration)
    {
        this.duration += duration;
    }

    public void SetImage(Sprite image)
    {
        GetComponent<Image>().sprite = image;
    }
}
