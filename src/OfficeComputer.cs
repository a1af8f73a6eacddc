/*
 * An office terminal. Pressing Jump inside its trigger opens the computer UI and sets
 * GameManager's playerControlsDisabled flag. LogOut closes the UI and clears the flag again. The
 * UI starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfficeComputer : MonoBehaviour
{
    public Canvas computerUI;
    bool playerInRange = false;

    // Start is called before the first frame update
    void Start()
    {
        computerUI.gameObject.SetActive(false);  
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            playerInRange = false;
        }
    }

    private void Update()
    {
        // Pressing again while open only sets the same state again.
        if(playerInRange && Input.GetButtonDown("Jump"))
        {
            LogIn();
        }
    }

    void LogIn()
    {
        computerUI.gameObject.SetActive(true);
        // This shared flag stays set until LogOut runs.
        GameManager.instance.playerControlsDisabled = true;
    }

    /// <summary>
    /// Public so it can be called from outside, for example by a UI button.
    /// </summary>
    public void LogOut()
    {
        computerUI.gameObject.SetActive(false);
        GameManager.instance.playerControlsDisabled = false;
    }
}
