using UnityEngine;

/// <summary>
/// The menu's canvas: opens dialogs and runs coroutines for scripts outside it.
/// </summary>
public class HudController : MonoBehaviour
{
    public static HudController Instance;
    public Dialog _dialog;

    void Awake()
    {
        Instance = this;
    }

    public void InitDialog(Dialog.TypeDialog type, string title, string message, DialogInterface.BoxConfig boxConfig, Sprite icon,
        bool hasButtonLeft, bool hasButtonRight, string textButtonLeft, string textButtonRight)
    {
        _dialog.gameObject.SetActive(true);
        _dialog._type = type;
        _dialog.InitBox(title, message, boxConfig, hasButtonLeft, hasButtonRight, textButtonLeft, textButtonRight);
    }
}
