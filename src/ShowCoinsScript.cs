/*
 * Rewrites the coin, gem and rank labels from PlayerPrefs every frame and skips any label that is
 * not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCoinsScript : MonoBehaviour
{
    public Text softText;
    public Text premiumText;
    public Text rankText;
    private void Update()
    {
        if(softText)
        softText.text = MakeNiceNumber(PlayerPrefs.GetInt("Coins"));
        if (premiumText)
            premiumText.text = MakeNiceNumber(PlayerPrefs.GetInt("Gems"));
        if (rankText)
            rankText.text = PlayerPrefs.GetInt("Level").ToString();
    }

    /// <summary>
    /// The int cast truncates rather than rounds: 1,234,567 gives "1.2M", 123,456 gives "123.4K",
    /// and 12,345 gets a space to become "12 345".
    /// </summary>
    private string MakeNiceNumber(int n)
    {
        if (n >= 1000000)
        {
            float a = n / 1000000f;
            a = (float)(int)(a * 10) / 10;
            return a.ToString() + "M";
        }
        else if (n >= 100000)
        {
            float a = n / 1000f;
            a = (float)(int)(a * 10) / 10;
            return a.ToString() + "K";
        }
        string s = n.ToString();
        if(s.Length > 3)
        {
            s = s.Insert(s.Length - 3, " ");
        }
        if (s.Length > 7)
        {
            s = s.Insert(s.Length - 7, " ");
        }
        return s;
    }

    public void BuyCoinsClicked()
    {
    }
}
