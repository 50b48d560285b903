using UnityEngine;

/// <summary>
/// The 3D stage of the character shop: shows one character model, loaded from the same prefabs as the map.
/// </summary>
public class HudCharacter3dModel : MonoBehaviour
{
    public static HudCharacter3dModel _this;

    [HideInInspector]
    public CharacterModel _currentModel;

    void Awake()
    {
        _this = this;
    }

    public void InitModel(int indexChar, int skin)
    {
        if (_currentModel != null)
            Destroy(_currentModel.gameObject);
        _currentModel = WorldCharacter._this.GetCharacterModel(indexChar, skin);
        _currentModel.transform.SetParent(transform, false);
        _currentModel.transform.localPosition = Vector3.zero;
        _currentModel._animator.Play("idle");
    }
}
