/*
 * Puts this sprite in front of or behind the player by comparing heights each frame: sorting order
 * 5 when the player is higher, 1 otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeOrder : MonoBehaviour
{
    Transform player;
    SpriteRenderer rend;

    private void Start()
    {
        StartCoroutine(SetUp());
    }

    IEnumerator SetUp()
    {
        // The short delay lets a Player spawned after this object starts be found. Until then
        // player stays null and Update does nothing.
        yield return new WaitForSeconds(.1f);
        player = FindObjectOfType<Player>().transform;
        rend = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if(player != null)
        {
            if (player.position.y > transform.position.y)
                rend.sortingOrder = 5;
            else
                rend.sortingOrder = 1;
        }
    }
}
