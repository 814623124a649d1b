/*
 * Runs the settings panel that shows and toggles background music and sound effects. OnEnable
 * syncs the toggles from SoundManager's flags. settingClickEvent flips a flag, saves it to
 * PlayerPrefs as 0 or 1, and for music applies it through SoundManager.SetBGSound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSetting : MonoBehaviour {

    public Toggle SFXButton;
    public Toggle SoundButton;

    bool isActiveScreen;
	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {

        // settingClickEvent ignores calls while isActiveScreen is false, so click events raised
        // while the toggles are synced below are dropped.
        isActiveScreen = false;

        // Toggles are only switched off here, never on, so a toggle that is already off stays off
        // even when its flag is true.
        if (!SoundManager.isBGSound)
        {
            SoundButton.isOn = false;
        }

        if (!SoundManager.isSFXSound)
        {
            SFXButton.isOn = false;
        }

        isActiveScreen = true;
    }

    public void settingClickEvent(string EventName)
    {
        if(!isActiveScreen)
        {
            return;
        }
        switch (EventName)
        {
            case "Sound":
                SoundManager.PlaySound(1, 1.0f);
                if (SoundManager.isBGSound)
                {
                    SoundManager.isBGSound = false;
                    PlayerPrefs.SetInt("Sound", 0);
                }
                else
                {
                    SoundManager.isBGSound = true;
                    PlayerPrefs.SetInt("Sound", 1);
                }
                SoundManager.SetBGSound();
                break;

            case "SFX":
                SoundManager.PlaySound(1, 1.0f);
                if (SoundManager.isSFXSound)
                {
                    SoundManager.isSFXSound = false;
                    PlayerPrefs.SetInt("SFX", 0);
                }
                else
                {
                    SoundManager.isSFXSound = true;
                    PlayerPrefs.SetInt("SFX", 1);
                }
                // SFX has no apply call; only the flag and the saved preference change.
                break;

            case "OK":
                SoundManager.PlaySound(1, 1.0f);
                gameObject.SetActive(false);
                break;
        }
    }
}
