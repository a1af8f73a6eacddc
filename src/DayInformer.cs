/*
 * Shows a "Day N. Progress Saved." banner and hides it again after hideDelay seconds through a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DayInformer : MonoBehaviour
{
    public GameObject dayHolder;
    public TextMeshProUGUI text;
    public float hideDelay = 5;

    public void ShowDay(int day)
    {
        var dayText = string.Format("Day {0}. Progress Saved.", day);
        text.SetText(dayText);
        dayHolder.SetActive(true);
        // Each call starts its own hide timer.
        StartCoroutine(HideLater());
    }

    IEnumerator HideLater()
    {
        yield return new WaitForSeconds(hideDelay);
        dayHolder.SetActive(false);
    }
}
