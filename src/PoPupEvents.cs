/*
 * Controls the message popup. Other code calls setMessage and activates it, the OK button hides
 * it, and disabling it resets the text to a default message.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoPupEvents : MonoBehaviour {
    public Text poPupText;
	// Use this for initialization
	void Start () {
	
	}

    public void setMessage(string msg) {
        poPupText.text = msg;
    }

    public void poPupEvents(string EventName)
    {
        switch (EventName)
        {
            case "OK":
                SoundManager.PlaySound(1, 1.0f);
                gameObject.SetActive(false);
                break;

        }
    }

    void OnDisable()
    {
        poPupText.text = "Post Successfully.";
    }
}
