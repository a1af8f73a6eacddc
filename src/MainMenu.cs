/*
 * Title menu that offers Continue only when a save file exists and asks before starting over.
 * Every path loads scene 1. Starting over deletes the save first, so the game begins with fresh
 * progress.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject continueBtn;
    public GameObject areYouSurePanel;

    bool hasSave;

    private void Start()
    {
        hasSave = File.Exists(Application.persistentDataPath + "/saveData.json");
        if(!hasSave)
        {
            continueBtn.SetActive(false);
        }
    }

    public void Continue()
    {
        SceneManager.LoadScene(1);
    }

    public void Begin()
    {
        if(hasSave)
        {
            // An existing save needs confirmation through this panel, whose button calls
            // StartOver.
            areYouSurePanel.SetActive(true);
        } else
        {
            SceneManager.LoadScene(1);
        }
    }

    public void StartOver()
    {
        File.Delete(Application.persistentDataPath + "/saveData.json");
        SceneManager.LoadScene(1);
    }
}
