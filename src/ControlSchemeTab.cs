/*
 * Shows one content panel and marks its tab by activating the tab's first child, after hiding
 * every panel and marker. Tabs and contents pair by index, and index 0 opens on Start.
 */
using UnityEngine;

public class ControlSchemeTab : MonoBehaviour
{
    public GameObject[] tabs;
    public GameObject[] contents;
    void Start()
    {
        OpenPanel(0);
    }

    public void OpenPanel(int index)
    {
        foreach (GameObject panel in contents)
        {
            panel.SetActive(false);
        }

        contents[index].SetActive(true);

        foreach (GameObject tab in tabs)
        {
            tab.transform.GetChild(0).gameObject.SetActive(false);
        }

        tabs[index].transform.GetChild(0).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
