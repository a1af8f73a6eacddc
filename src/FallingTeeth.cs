/*
 * Spawns a tooth prefab at the player's position every timeBetweenTeeth seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingTeeth : MonoBehaviour
{
    public GameObject toothPrefab;

    public float timeBetweenTeeth = 3;

    Queue<GameObject> teeth = new Queue<GameObject>();
    GameObject fallingTooth;
    float timer = 0;

    Player player;

    private void Update()
    {
        if(timer >= timeBetweenTeeth)
        {
            // The player is looked up once, at the first spawn, and cached.
            if (player == null)
                player = FindObjectOfType<Player>();
            Instantiate(toothPrefab, player.transform.position, Quaternion.identity);
            // Subtracting instead of zeroing keeps the overshoot: a timer of 3.02 becomes 0.02, so
            // the spacing stays even on average.
            timer -= timeBetweenTeeth;
        }

        timer += Time.deltaTime;
    }
}
