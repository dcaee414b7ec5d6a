using UnityEngine;

public class PlayerRotation : MonoBehaviour {

	// Static, so it outlives a scene reload; Start clears it so a new scene does not begin paused.
	public static bool isPause;

	// Use this for initialization
	void Start () {
		isPause = false;
	}

	void OnPauseGame()
	{
		isPause = true;
	}

	void OnResumeGame()
	{
		isPause = false;
	}
}
