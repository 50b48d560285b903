using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar: the player's coins.
/// </summary>
public class TopHud : MonoBehaviour
{
    public static TopHud _this;
    public Text TextCoin;

    void Awake()
    {
        _this = this;
    }

    void Start()
    {
        UpdateCoin();
    }

    public void UpdateCoin()
    {
        TextCoin.text = SaveGame._this.dataSaveDetail.currentCoin.ToString("n0");
    }
}
