/*
 * At night, tints the house's post-processing color grading gray and turns on the door blocker. By
 * day nothing changes.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class House : MonoBehaviour
{
    public PostProcessVolume volume;
    public NightDoorBlocker doorBlocker;

    private void Start()
    {
        if(GameManager.instance.nighttime)
        {            
            // If the profile has no ColorGrading, the tint is skipped but the blocker is still
            // turned on.
            volume.profile.TryGetSettings(out ColorGrading color);
            if(color != null)
            {
                color.colorFilter.Override(Color.gray);
            }
            doorBlocker.gameObject.SetActive(true);
        }
    }
}
