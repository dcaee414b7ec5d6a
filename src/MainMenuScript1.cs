/*
 * Menu controller that reads the panels' activeInHierarchy instead of keeping its own flags. On
 * Android, Back opens the quit panel and pauses mainAudio, and closing that panel with Back
 * restarts it with Play.
 */
using UnityEngine;

public class MainMenuScript1 : MonoBehaviour {

	public GameObject mainPanel, helpPanel, quitPanel;
	public AudioSource mainAudio;

	// Use this for initialization
	void Start () {
		mainPanel.SetActive(true);
		helpPanel.SetActive(false);
		quitPanel.SetActive(false);

		if(PlayerPrefs.HasKey("AppVolume"))
		{
			AudioListener.volume = (PlayerPrefs.GetInt("AppVolume") == 0? 0 : 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{

			// Closing help leaves mainAudio alone, because only the quit panel pauses it.
			if(helpPanel.activeInHierarchy)
			{
				mainPanel.SetActive(true);
				quitPanel.SetActive(false);
				helpPanel.SetActive(false);
			}
			else if(quitPanel.activeInHierarchy)
			{
				mainPanel.SetActive(true);
				quitPanel.SetActive(false);
				helpPanel.SetActive(false);
				mainAudio.Play();
			}
			else
			{
				mainPanel.SetActive(false);
				quitPanel.SetActive(true);
				helpPanel.SetActive(false);
				mainAudio.Pause();
			}
		}

	}


}
