using UnityEngine;

/// <summary>
/// The game's message dialog. Going on from the camera permission dialog asks for the permissions.
/// </summary>
public class Dialog : DialogInterface
{
    public static Dialog Instance;

    public enum TypeDialog
    {
        Camera_permission = 0
    }

    [HideInInspector]
    public TypeDialog _type;

    void Awake()
    {
        Instance = this;
    }

    public void OnButtonCancel()
    {
        CloseDialog(true);
    }

    public void OnButtonGoOn()
    {
        if (_type == TypeDialog.Camera_permission)
            RecordController.Instance.GrantPermission();
    }

    /// <summary>
    /// Hides the dialog; the game runs again when isResumeGame is set.
    /// </summary>
    public void CloseDialog(bool isResumeGame)
    {
        if (isResumeGame)
            Time.timeScale = 1f;
        gameObject.SetActive(false);
    }
}
