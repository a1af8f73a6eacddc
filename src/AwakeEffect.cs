using UnityEngine;

/// <summary>
/// An effect that lasts while awake; one asset per effect, compared by reference.
/// </summary>
[CreateAssetMenu(fileName = "AwakeEffect", menuName = "Awake Effect", order = 1)]
[System.Serializable]
public class AwakeEffect : ScriptableObject
{
}
