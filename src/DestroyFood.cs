using UnityEngine;

/// <summary>
/// On every pooled item. An item that leaves the camera's view goes back to the pool; a pot that
/// was not sliced costs a life, and a bomb that leaves lets the shield go.
/// </summary>
public class DestroyFood : MonoBehaviour {

	public GameObject ScriptHolder;
	public bool isSliced;
	public int SlicePoints;

	void OnEnable ()
	{
		isSliced = false;
	}

	void OnBecameInvisible ()
	{
		gameObject.SetActive(false);
		if(tag == "food" && !isSliced)
		{
			MainClass.PlayerLive --;
			ScriptHolder.GetComponent<InGameUI>().setLifes();
		}
		else if(tag == "bomb")
		{
			ScriptHolder.GetComponent<InGameUI>().deactiveShieldPower();
		}
	}
}
