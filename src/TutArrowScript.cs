using UnityEngine;

/// <summary>
/// The tutorial arrow: it sits on the button that the saved TutArrowStage asks for.
/// </summary>
public class TutArrowScript : MonoBehaviour
{
    public static TutArrowScript instance;
    public GameObject insaneTarget;
    public GameObject recupTarget;
    public GameObject openPlayTarget;
    public GameObject playTarget;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        MyStart();
    }

    public void MyStart()
    {
        UpdateArrow();
    }

    /// <summary>
    /// The stages are "insane", "recup", "openPlay" and "play"; "nothing" or any other hides it.
    /// </summary>
    public void UpdateArrow()
    {
        string stage = PlayerPrefs.GetString("TutArrowStage", "nothing");
        GameObject target = null;
        if (stage == "insane")
        {
            target = insaneTarget;
        }
        else if (stage == "recup")
        {
            target = recupTarget;
        }
        else if (stage == "openPlay")
        {
            target = openPlayTarget;
        }
        else if (stage == "play")
        {
            target = playTarget;
        }
        gameObject.SetActive(target);
        if (target)
        {
            transform.SetParent(target.transform, false);
            transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// After a garage purchase: once the shown car owns the upgrade the arrow points at, it
    /// moves on to the button that opens the main screen.
    /// </summary>
    public void CheckTutStage()
    {
        string stage = PlayerPrefs.GetString("TutArrowStage");
        string item = stage == "insane" ? "insane mode" : stage == "recup" ? "recuperation" : null;
        if (item != null && ShopManagerScript.instance.GetLevel(-1, item) >= 1)
        {
            PlayerPrefs.SetString("TutArrowStage", "openPlay");
            UpdateArrow();
        }
    }
}
