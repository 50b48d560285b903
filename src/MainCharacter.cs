using UnityEngine;

/// <summary>
/// The playing character's state that the menu reads.
/// </summary>
public class MainCharacter : MonoBehaviour
{
    public static MainCharacter _this;

    /// <summary>
    /// When set, the shop shows the 2D body over the 3D model.
    /// </summary>
    public bool _stopAnimInShop;

    void Awake()
    {
        _this = this;
    }
}
