using UnityEngine;

public class TapToPlayScript : MonoBehaviour
{
    public static TapToPlayScript instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void EnableWinMenu()
    {
        EnableWinMenu(true);
    }

    public void EnableWinMenu(bool enable)
    {
    }
}
