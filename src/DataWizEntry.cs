/*
 * An asset for one minigame entry: the image to read, the expected text, a difficulty compared
 * with the day count, and an optional asleep effect queued when the entry is picked as an extra.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DataWizEntry", menuName = "Data Wiz Entry", order = 1)]
[System.Serializable]
public class DataWizEntry : ScriptableObject
{
    public Sprite sourceImage;
    public string text;
    public int difficulty;
    public bool hasEffect;
    public AsleepEffect effect;
}
