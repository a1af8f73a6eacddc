/*
 * Every frame compares each code button's state with the expected sequence and invokes onSolved
 * whenever all positions match, so the event fires again on every frame they stay matched.
 */
using UnityEngine;
using UnityEngine.Events;

public class SecretCode : MonoBehaviour
{
    public CodeBtn[] codeBtns;
    public CodeState[] code;
    public UnityEvent onSolved;

    private void Update()
    {
        bool match = true;
        for (int i = 0; i < code.Length; i++)
        {
            if (codeBtns[i].state != code[i])
            {
                match = false;
            }
        }
        if (match)
        {
            onSolved.Invoke();
        }
    }
}
