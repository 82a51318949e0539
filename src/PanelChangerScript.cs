/*
 * Switches which UI panel's Animator has its active flag set, looking panels up by name in a
 * parallel array.
 */
using UnityEngine;

public class PanelChangerScript : MonoBehaviour
{
    public GameObject[] panelObjects;
    public string[] names;
    public GameObject activePanel;
    // Start is called before the first frame update
    void Start()
    {
        activePanel.GetComponent<Animator>().SetBool("active", true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangePanel(string name) {
        var index = -1;
        // The loop is bounded by panelObjects, so names needs at least as many entries; if two
        // names match, the first one wins.
        for (int i = 0; i < panelObjects.Length; i++) {
            if(names[i] == name) {
                index = i;
                break;
            }
        }
        // An unknown name is logged, and the current panel stays active.
        if(index == -1) {
            Debug.Log("Panel with name " + name + " doesn't exist.");
            return;
        }
        activePanel.GetComponent<Animator>().SetBool("active", false);
        panelObjects[index].GetComponent<Animator>().SetBool("active", true);
        activePanel = panelObjects[index];
    }
}
