/*
 * Moves the player's 2D rigidbody from raw axis input each LateUpdate while GameManager allows
 * control, and drives the Animator. The direction floats keep the last nonzero input, so the
 * player keeps facing the same way when idle. The Idle or Walking state is played only when the
 * walking flag changes. Pressing Quit while asleep wakes the player into the house room.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float walkSpeed = 7f;

    private Rigidbody2D rb;
    private Animator anim;
    private bool walking;
    private float animX;
    /// <summary>
    /// Last facing direction fed to the Animator; it starts at y = -1, so the player faces down
    /// before any input.
    /// </summary>
    private float animY = -1f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    private void LateUpdate()
    {
        if (!GameManager.instance.playerControlsDisabled)
        {
            float xInput = Input.GetAxisRaw("Horizontal");
            float yInput = Input.GetAxisRaw("Vertical");
            // Raw axes are -1, 0 or 1, so diagonal input gives a speed of walkSpeed times sqrt(2),
            // about 9.9 at the default 7.
            rb.velocity = new Vector3(xInput * walkSpeed, yInput * walkSpeed);

            // Only nonzero input updates facing; releasing all keys keeps the last direction for
            // the idle pose.
            if (xInput != 0 || yInput != 0)
            {
                animX = xInput;
                animY = yInput;
            }

            anim.SetFloat("xSpeed", animX);
            anim.SetFloat("ySpeed", animY);

            // anim.Play runs only on a change between idle and walking, so the current state is
            // not restarted every frame.
            if (walking && xInput == 0 && yInput == 0)
            {
                walking = false;
                anim.Play("Idle");
            }
            else if (!walking)
            {
                if (xInput != 0 || yInput != 0)
                {
                    anim.Play("Walking");
                    walking = true;
                }
            }

            if (Input.GetButtonDown("Quit") && GameManager.instance.IsAsleep())
            {
                GameManager.instance.WakeUp(RoomName.House);
            }
        }
    }
}
