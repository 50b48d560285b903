using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of the shop: its kind, its row in the design data and its widgets.
/// </summary>
public class HudShopItem : MonoBehaviour
{
    public enum enumTypeShop
    {
        IAP = 0,
        SingleUse,
        Other
    }

    public enumTypeShop typeShop;
    public int DesignIndex;
    [HideInInspector]
    public int CoinSkipQuest;

    public Text TitleText;
    public Text ValueText;
    public Text PriceText;
    public Text QuestText;
    public Text QuestPercent;
    public Text QuestCoin;
    public Image QuestCoinImage;
    public Button ButtonBuy;
    public CanvasGroup BoxGL;
}
