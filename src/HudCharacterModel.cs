using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of the character shop: the 2D body with its skin sprites, and the view of the 3D model.
/// </summary>
public class HudCharacterModel : MonoBehaviour
{
    public int indexChar;
    public RectTransform Rect;
    public Image characterBody;
    public RawImage characterModel;
    public RawImage ColorModel;
    [HideInInspector]
    public Sprite[] ListSkin;
}
