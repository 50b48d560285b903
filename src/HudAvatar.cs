/*
 * Acts as one avatar button. When it is chosen, it asks HudCharacterManager which screen shows its
 * character and makes that page the scroll target.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudAvatar : MonoBehaviour
{
	public Image status;

	public Button ButtonAvatar;

	public CanvasGroup avatarCanvas;

	public LayoutElement layout;

	public RectTransform ButtonRect;

	public CanvasGroup ItemCanvas;

	public int avatarIndex;

	public void ChooseAvatar(HudAvatar avatar)
	{
		int currentScreenIndex = HudCharacterManager._this.GetCurrentScreenIndex(avatar.avatarIndex);
		HudCharacterManager._this.SetTargetPage(currentScreenIndex);
	}
}
