/*
 * When the player enters this trigger, adds the effect to GameManager's awake effects, skipping it
 * if it is already listed.
 */
using UnityEngine;

public class TriggerAwakeEffect : MonoBehaviour
{
    public AwakeEffect effect;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player" && !GameManager.instance.awakeEffects.Contains(effect))
        {
            GameManager.instance.awakeEffects.Add(effect);
        }
    }
}
