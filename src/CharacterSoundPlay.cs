/*
 * Keeps the most recently awakened instance in the static _this so other code can play the button
 * AudioSource through PlaySoundButton.
 */
using UnityEngine;

/// <summary>
/// The menu's sounds.
/// </summary>
public class CharacterSoundPlay : MonoBehaviour
{
    public static CharacterSoundPlay _this;
    public AudioSource _soundButton;

    void Awake()
    {
        _this = this;
    }

    public void PlaySoundButton()
    {
        _soundButton.Play();
    }
}
