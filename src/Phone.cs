/*
 * Rings on a loop forever: it waits a random time between minWait and maxWait seconds, then plays
 * its sound a random number of times from minRings to maxRings, timeBetweenRings seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Phone : MonoBehaviour
{
    AudioSource aud;

    public float minWait = 10.0f;
    public float maxWait = 15.0f;
    public float timeBetweenRings = 3;
    public int minRings = 2;
    public int maxRings = 5;

    // Start is called before the first frame update
    void Start()
    {
        aud = GetComponent<AudioSource>();
        StartCoroutine(ManageRings());
    }

    IEnumerator ManageRings()
    {
        while(true)
        {
            // The float Random.Range can return either bound.
            var wait = Random.Range(minWait, maxWait);
            yield return new WaitForSeconds(wait);
            // The integer Random.Range excludes its maximum, so the +1 lets maxRings occur: the
            // defaults give 2 to 5 rings.
            var rings = Random.Range(minRings, maxRings + 1);
            for(int i = 0; i < rings; ++i)
            {
                aud.Play();
                // The wait also follows the last ring, so the next silent period starts
                // timeBetweenRings later.
                yield return new WaitForSeconds(timeBetweenRings);
            }
        }
    }
}
