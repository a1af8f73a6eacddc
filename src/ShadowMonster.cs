/*
 * Keeps a sprite to the left of the main camera. While the camera keeps moving right, the sprite
 * fades in, draws closer and plays its sound. When the camera moves left, the sprite vanishes and
 * its distance resets. Setup waits until Camera.main exists.
 */
using UnityEngine;

public class ShadowMonster : MonoBehaviour
{
    Vector3 offset = Vector3.left * 8;

    Transform cam;
    float appearanceSpeed = 0.2f;
    float distanceLeft = 10;

    SpriteRenderer rend;
    Vector3 lastCamPos;
    bool lookingForward;

    private void Initialize()
    {
        cam = Camera.main.transform;
        rend = GetComponent<SpriteRenderer>();
        lastCamPos = cam.position;
    }

    private void Update()
    {
        if(cam == null)
        { 
            if(Camera.main != null)
            {
                Initialize();
            }
            return;
        };

        // The camera counts as moving forward if x grew since last frame or jumped more than 10
        // units left in one frame; a camera that stays still leaves the state unchanged.
        if (cam.position.x > lastCamPos.x || cam.position.x < lastCamPos.x - 10)
        {
            if (!lookingForward)
            {
                GetComponent<AudioSource>().Play();
            }
            lookingForward = true;
        }
        else if (cam.position.x < lastCamPos.x)
        {
            lookingForward = false;
            GetComponent<AudioSource>().Stop();
        }

        if (lookingForward)
        {
            float alpha = Mathf.Clamp(rend.color.a + appearanceSpeed * Time.deltaTime, 0, 1);
            rend.color = new Color(1, 1, 1, alpha);
            // This shrinks per frame, not per second: at 60 fps the extra gap of 10 falls to about
            // 5 in just over two seconds.
            distanceLeft *= 0.995f;
        }
        else
        {
            rend.color = Color.clear;
            distanceLeft = 10;
        }

        transform.position = new Vector3(
            cam.position.x + offset.x - distanceLeft,
            cam.position.y + offset.y,
            0
            );

        lastCamPos = cam.position;
    }
}
