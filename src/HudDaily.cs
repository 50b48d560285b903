/*
 * Shows one daily-reward slot. StarEffect, run as a coroutine, starts a looping pulse on effect1
 * and starts the same pulse on effect2 half a second later. StarEffectBox ping-pongs the alpha of
 * Box2. Tween ids are stored so StopEffect and StopEffectBox can cancel them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudDaily : MonoBehaviour
{
	public Button Circle;
	public Image IconReward;

	public Text TextDay;

	public Image TodayDay;
	public Image CheckDay;

	public Text TimeDay;
	public Image Dot;
	public Text textInfo;
	public Image text5;
	public Image Icon1;
	public Image Icon2;
	public Image Box;
	public CanvasGroup Box2;

    public GameObject effect;
	public CanvasGroup effect1;
	public CanvasGroup effect2;

	[HideInInspector]
	public int index;

	/// <summary>
	/// Ids of the running tweens, kept for LeanTween.cancel.
	/// </summary>
	private int id1;
	private int id2;
	private int id3;
	private int id4;
	private int idEffect;

	public void StopEffect()
	{
		effect.SetActive (false);

		LeanTween.cancel (id1);
		LeanTween.cancel (id2);
		LeanTween.cancel (id3);
		LeanTween.cancel (id4);
	}

	public IEnumerator StarEffect()
	{
		// Each pulse grows to 1.5× while fading to 0 over one second and restarts forever; the 0.5
		// s delay offsets effect2's pulse by half a cycle.
		id1 = LeanTween.scale (effect1.gameObject, new Vector3 (1.5f, 1.5f, 1.5f), 1).setEase (LeanTweenType.linear).setRepeat(-1).id;
		id2 = LeanTween.alphaCanvas (effect1, 0f, 1).setEase (LeanTweenType.linear).setRepeat(-1).id;

		yield return new WaitForSeconds (0.5f);

		id3 = LeanTween.scale (effect2.gameObject, new Vector3 (1.5f, 1.5f, 1.5f), 1).setEase (LeanTweenType.linear).setRepeat (-1).id;
		id4 = LeanTween.alphaCanvas (effect2, 0f, 1).setEase (LeanTweenType.linear).setRepeat(-1).id;
	}

	public void StopEffectBox()
	{
		LeanTween.cancel (idEffect);
	}

	public IEnumerator StarEffectBox()
	{
		Box2.gameObject.SetActive (true);
		// Fades Box2 to 0 and back every 0.5 s until StopEffectBox cancels it.
		idEffect = LeanTween.alphaCanvas (Box2, 0, 0.5f).setEase (LeanTweenType.linear).setLoopPingPong(-1).id ;

		yield return new WaitForSeconds (0.5f);
	}
}
