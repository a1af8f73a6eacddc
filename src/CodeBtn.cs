/*
 * A floor toggle that advances its state each time the player enters its trigger, showing the
 * sprite whose index equals the state.
 */
using UnityEngine;

public enum CodeState
{
    Zero, One
}

public class CodeBtn : MonoBehaviour
{
    public Sprite[] sprites;
    public CodeState state;

    private void Start()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[(int)state];
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            // The modulo wraps the state, so with two sprites it goes Zero, One, Zero.
            state = (CodeState)(((int)state + 1) % sprites.Length);
            GetComponent<SpriteRenderer>().sprite = sprites[(int)state];
        }
    }
}
