/*
 * A bed the player uses by pressing Jump while inside its trigger, and what sleeping does depends
 * on the bed type and on GameManager's state. EndGame beds fade to the ending, and Final beds fall
 * asleep into the Finale room. Beds used while asleep are recorded through ReachBed, then either
 * drop the player into another dream room or wake them after a one-second pause. While awake,
 * sleep is allowed only after work or at night; otherwise a message appears. Beds already reached
 * show a gray sprite or material on later dream visits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum BedType
{
    Start, East, HouseOffice, OfficeHouse, W3, East3, HouseE, EastE, Final, EndGame
}

public class Bed : MonoBehaviour
{
    public BedType bedType;
    public bool inceptionBed;
    public RoomName inceptionRoom;

    public Sprite grayBed;
    public Material grayMat;

    public GameObject cantSleepMessage;
    public GameObject sleepSprite;

    bool playerInRange = false;

    void Start()
    {
        // Graying happens only in the dream state. A SpriteRenderer is preferred, and without one
        // the object is expected to have a MeshRenderer.
        if(GameManager.instance.IsAsleep() && GameManager.instance.progress.bedsReached.Contains(bedType))
        {
            if(GetComponent<SpriteRenderer>())
                GetComponent<SpriteRenderer>().sprite = grayBed;
            else
                GetComponent<MeshRenderer>().material = grayMat;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRange = false;
        }
    }

    private void Update()
    {
        if(playerInRange && Input.GetButtonDown("Jump"))
        {
            Sleep();
        }
    }

    public void Sleep()
    {
        StartCoroutine(DoSleep());
    }

    IEnumerator DoSleep()
    {
        // EndGame and Final are tested before the asleep check, so these two beds act the same
        // whether the player is awake or dreaming.
        if(bedType == BedType.EndGame)
        {
            GameManager.instance.TransitionToGameOver();
            yield break;
        }
        if (bedType == BedType.Final)
        {
            GameManager.instance.FallAsleep(RoomName.Finale);
            yield break;
        }
        if(GameManager.instance.IsAsleep())
        {
            // The bed is recorded before any room change, so it counts even when the inception
            // branch leaves at once. ReachBed only advances the day the first time a bed is
            // reached.
            GameManager.instance.ReachBed(bedType);
            if(inceptionBed)
            {
                GameManager.instance.FallAsleep(inceptionRoom);
            } else
            {
                // The player's sprite is hidden during the one-second pause so the optional sleep
                // sprite stands in for them.
                FindObjectOfType<Player>().GetComponent<SpriteRenderer>().enabled = false;
                if(sleepSprite)
                {
                    sleepSprite.SetActive(true);
                }
                yield return new WaitForSeconds(1);
                GameManager.instance.WakeUp();
            }
            
        } else if ((GameManager.instance.hasWorked || GameManager.instance.nighttime))
        {
            FindObjectOfType<Player>().GetComponent<SpriteRenderer>().enabled = false;
            if (sleepSprite)
            {
                sleepSprite.SetActive(true);
            }
            yield return new WaitForSeconds(1);
            GameManager.instance.FallAsleep();
        } else
        {
            // Reached only when awake, not yet worked and not night.
            cantSleepMessage.SetActive(true);
        }
    }
}
