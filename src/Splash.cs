/*
 * Loads saved sound settings into SoundManager, then after two seconds routes the player: first
 * launch shows the privacy policy, later launches load the MainMenu scene if a network is
 * reachable, otherwise show a dialog whose button loads it anyway. Accepting the policy saves that
 * and reruns the routing.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
	public GameObject SplashScreen;

	public GameObject TitleScreen;

	public GameObject PrivacyPolicy;

	public GameObject DialogBox;

	private void Start()
	{
		SoundManager.isBGSound = true;
		SoundManager.isSFXSound = true;
		// A missing key leaves sound on; only a stored 0 turns it off.
		if (PlayerPrefs.HasKey("Sound") && PlayerPrefs.GetInt("Sound") == 0)
		{
			SoundManager.isBGSound = false;
		}
		if (PlayerPrefs.HasKey("SFX") && PlayerPrefs.GetInt("SFX") == 0)
		{
			SoundManager.isSFXSound = false;
		}
		base.Invoke("MainMenu", 2f);
	}

	private void setSplash()
	{
		SplashScreen.gameObject.SetActive(false);
		TitleScreen.gameObject.SetActive(true);
		base.Invoke("MainMenu", 1.5f);
	}

	private void MainMenu()
	{
		// Any stored value counts as accepted.
		if (!PlayerPrefs.HasKey("PrivacyPolicy"))
		{
			this.PrivacyPolicy.gameObject.SetActive(true);
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			Application.LoadLevel("MainMenu");
		}
		else
		{
			this.DialogBox.gameObject.SetActive(true);
		}
	}

	public void privacyPolicy()
	{
		SoundManager.PlaySound(1, 1f);
		this.PrivacyPolicy.gameObject.SetActive(false);
		// Saved before rerouting so MainMenu passes the policy check.
		PlayerPrefs.SetInt("PrivacyPolicy", 1);
		this.MainMenu();
	}

	public void dialogBok()
	{
		SoundManager.PlaySound(1, 1f);
		Application.LoadLevel("MainMenu");
	}
}
