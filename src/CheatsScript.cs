/*
 * Applies typed commands that overwrite saved values, and switches between the cheats and menu
 * scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CheatsScript : MonoBehaviour {
    public Text cheatText;

    public void SubmitCheat()
    {
        string cheat = cheatText.text;
        // Strips the keyword and parses the rest as an integer, so "coins500" stores 500 under
        // Coins. Only the first matching keyword is handled, "rank" writes Level, and unparseable
        // text is ignored.
        if (cheat.Contains("coins"))
        {
            int coins = 0;
            if (int.TryParse(cheat.Replace("coins", string.Empty), out coins))
            {
                PlayerPrefs.SetInt("Coins", coins);
            }
        }
        else if (cheat.Contains("gems"))
        {
            int gems = 0;
            if (int.TryParse(cheat.Replace("gems", string.Empty), out gems))
            {
                PlayerPrefs.SetInt("Gems", gems);
            }
        }
        else if (cheat.Contains("rank"))
        {
            int rank = 0;
            if (int.TryParse(cheat.Replace("rank", string.Empty), out rank))
            {
                PlayerPrefs.SetInt("Level", rank);
            }
        }
        // The input is cleared whether or not a command was applied.
        cheatText.text = string.Empty;
    }

    public void LoadCheatsLevel()
    {
        SceneManager.LoadScene("cheats");
    }

    public void LoadMenuLevel()
    {
        SceneManager.LoadScene("menu");
    }
}
