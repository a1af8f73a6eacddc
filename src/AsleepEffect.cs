using UnityEngine;

/// <summary>
/// An effect that lasts while asleep; one asset per effect, compared by reference.
/// </summary>
[CreateAssetMenu(fileName = "AsleepEffect", menuName = "Asleep Effect", order = 1)]
[System.Serializable]
public class AsleepEffect : ScriptableObject
{
}
