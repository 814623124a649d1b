using UnityEngine;

public class TwitterEventListener : MonoBehaviour {

	// The text of the share in progress, written and read by PluginHandler.
	public static string ShareText;
}
