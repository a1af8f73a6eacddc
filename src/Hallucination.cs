/*
 * An object shown only while its AwakeEffect is in GameManager.awakeEffects. When the player
 * touches it, it dissolves by raising its material's _Level from 0 toward 1 over dissolutionTime.
 * It then removes its effect from the list and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hallucination : MonoBehaviour
{
    public AwakeEffect effect;
    public float dissolutionTime = 1;

    private void Start()
    {
        // Checked once at Start, so the effect must already be listed when the room loads.
        if(!GameManager.instance.awakeEffects.Contains(effect))
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            StartCoroutine(Disappear());
        }
    }

    IEnumerator Disappear()
    {
        if (GetComponent<Animator>())
            GetComponent<Animator>().enabled = false;
        // Reading .material gives this renderer its own material instance, so only this object
        // dissolves.
        var mat = GetComponent<SpriteRenderer>().material;
        for(float timer = 0; timer < dissolutionTime; timer += Time.deltaTime)
        {
            // With dissolutionTime 1, _Level is about 0.5 half a second in.
            mat.SetFloat("_Level", timer / dissolutionTime);
            yield return null;
        }
        // Removing the effect keeps this hallucination from appearing again while awake.
        GameManager.instance.awakeEffects.Remove(effect);
        gameObject.SetActive(false);
    }
}
