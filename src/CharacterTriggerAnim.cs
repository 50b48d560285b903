using UnityEngine;

/// <summary>
/// Marker added to the shown character model; it has no behaviour on the map.
/// </summary>
public class CharacterTriggerAnim : MonoBehaviour
{
}
