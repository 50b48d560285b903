using UnityEngine;

/// <summary>
/// A character prefab's model: its animator, its hip bone and, at run time, the inactive clone that animates.
/// </summary>
public class CharacterModel : MonoBehaviour
{
    [HideInInspector]
    public CharacterModel _cloneModel;
    public Animator _animator;
    public Transform _hip;
}
