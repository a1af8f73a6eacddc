/*
 * Gives this object's SpriteRenderer one sprite picked at random from options when it starts.
 */
using UnityEngine;

public class RandomImage : MonoBehaviour
{
    public Sprite[] options;

    private void Start()
    {
        int random = Random.Range(0, options.Length);
        GetComponent<SpriteRenderer>().sprite = options[random];
    }
}
