/*
 * One handler shared by several menu buttons, which branches on its own GameObject's name. SoundOn
 * and SoundOff form a pair that shows one button at a time, kept in PlayerPrefs "AppVolume", where
 * 0 means muted and 1 means full volume.
 */
using UnityEngine;

public class MainButtons : MonoBehaviour {
	
	public GameObject mainPanel, helpPanel, quitPanel;
	public GameObject btnSoundToggle;
	
	// Use this for initialization
	void Start () {	
		if(this.gameObject.name == "SoundOn")
		{
			if(PlayerPrefs.HasKey("AppVolume") && PlayerPrefs.GetInt("AppVolume") == 0)
			{
				this.gameObject.SetActive(false);
			}	
		}
		else if(this.gameObject.name == "SoundOff")
		{
			// With nothing saved, SoundOff hides and SoundOn stays, so the menu starts in the
			// unmuted state.
			if(!PlayerPrefs.HasKey("AppVolume"))
			{
				this.gameObject.SetActive(false);
			}	
			else if(PlayerPrefs.HasKey("AppVolume") && PlayerPrefs.GetInt("AppVolume") == 1)
			{
				this.gameObject.SetActive(false);
			}
		}
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		if(this.gameObject.name == "Play")
		{
			Application.LoadLevel(1);
			Debug.Log("Play btn clicked");
		}
		else if(this.gameObject.name == "Help")
		{
			mainPanel.SetActive(false);
			helpPanel.SetActive(true);
			quitPanel.SetActive(false);
			Debug.Log("Help btn clicked");
		}
		else if(this.gameObject.name == "SoundOn")
		{
			// Clicking mutes, saves 0, then hides this button and shows btnSoundToggle in its
			// place.
			AudioListener.volume = 0.0f;
			PlayerPrefs.SetInt("AppVolume", 0);
			this.gameObject.SetActive(false);
			btnSoundToggle.SetActive(true);
			Debug.Log("Sound btn clicked");
		}
		else if(this.gameObject.name == "SoundOff")
		{
			AudioListener.volume = 1.0f;
			PlayerPrefs.SetInt("AppVolume", 1);
			this.gameObject.SetActive(false);
			btnSoundToggle.SetActive(true);
			Debug.Log("Sound btn clicked");
		}
		else if(this.gameObject.name == "Back" || this.gameObject.name == "No")
		{
			mainPanel.SetActive(true);
			helpPanel.SetActive(false);
			quitPanel.SetActive(false);
			Debug.Log("Back btn clicked");
		}
		else if(this.gameObject.name == "Yes")
		{
			Application.Quit();
			Debug.Log("Yes btn clicked");
		}
	}
}
