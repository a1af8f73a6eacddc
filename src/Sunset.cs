/*
 * At start, if GameManager reports hasWorked, sets the colour grading temperature in the volume's
 * profile to 50, when that profile has colour grading.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class Sunset : MonoBehaviour
{
    public PostProcessVolume volume;
    private void Start()
    {
        if(GameManager.instance.hasWorked)
        {
            volume.profile.TryGetSettings(out ColorGrading colorGrading);
            if(colorGrading != null)
            {
                colorGrading.temperature.Override(50f);
            }
        }
    }
}
