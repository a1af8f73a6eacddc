using UnityEngine;

/// <summary>
/// Mail asset shown in the in-game client; effect is applied only when hasEffect is set.
/// </summary>
[CreateAssetMenu(fileName = "Email", menuName = "Email", order = 1)]
[System.Serializable]
public class Email : ScriptableObject
{
    public string from;
    public string subject;
    [TextArea(30, 30)]
    public string body;
    public bool hasEffect;
    public AsleepEffect effect;
    /// <summary>
    /// Set at runtime when the mail is received.
    /// </summary>
    public System.DateTime date;
    /// <summary>
    /// JsonUtility cannot write a DateTime, so these ticks mirror date for save and load.
    /// </summary>
    public long dateTicks;
}
