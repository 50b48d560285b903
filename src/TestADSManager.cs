/*
 * Test screen: each frame it shows whether the ApplovinController reports an ad ready, and on
 * click it requests an ad and prints what its callbacks return.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestADSManager : MonoBehaviour
{
    public Text BtnTxt;
    public Text CallbackAds;
    void Start()
    {

    }

    void Update()
    {
        BtnTxt.text = ApplovinController.Instance.IsHaveAds().ToString();
    }
    public void OnShowAdsClick()
    {
        // Acts only in the frame the left mouse button is released.
        if (Input.GetMouseButtonUp(0))
        {
            ApplovinController.Instance.ShowAds((isOkie) =>
            {
                CallbackAds.text = isOkie.ToString();
            }, () => {
                CallbackAds.text = "FAiled to SEE";
            });
        }
    }

}
