/*
 * Deactivates this object at start unless GameManager's asleep effects include the chosen effect.
 */
using UnityEngine;

public class ShowIfAsleepEffect : MonoBehaviour
{
    public AsleepEffect effect;

    private void Start()
    {
        if(!GameManager.instance.asleepEffects.Contains(effect))
        {
            gameObject.SetActive(false);
        }
    }
}
