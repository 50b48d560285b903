using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the game's dialogs: a box with a title, a message and up to two buttons.
/// </summary>
public class DialogInterface : MonoBehaviour
{
    /// <summary>
    /// The box's size, the title's and message's font sizes and the colour behind the box.
    /// </summary>
    public class BoxConfig
    {
        public Vector2 size;
        public int titleSize;
        public int messageSize;
        public Color background;

        public BoxConfig(float width, float height, int titleSize, int messageSize, Color background)
        {
            size = new Vector2(width, height);
            this.titleSize = titleSize;
            this.messageSize = messageSize;
            this.background = background;
        }
    }

    public RectTransform Box;
    public Image Background;
    public Text TextTitle;
    public Text TextMessage;
    public Button ButtonLeft;
    public Button ButtonRight;
    public Text TextButtonLeft;
    public Text TextButtonRight;

    public void InitBox(string title, string message, BoxConfig boxConfig, bool hasButtonLeft, bool hasButtonRight, string textButtonLeft, string textButtonRight)
    {
        Box.sizeDelta = boxConfig.size;
        Background.color = boxConfig.background;
        TextTitle.text = title;
        TextMessage.text = message;
        ButtonLeft.gameObject.SetActive(hasButtonLeft);
        ButtonRight.gameObject.SetActive(hasButtonRight);
        TextButtonLeft.text = textButtonLeft;
        TextButtonRight.text = textButtonRight;
    }
}
