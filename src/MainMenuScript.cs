/*
 * Menu controller for three containers, with showHelp and showQuit tracking which overlay is open.
 * On Android, Back closes an open help or quit container, or opens quit when neither is open. The
 * methods in the Public APIs region are private and nothing in this class calls them, so they take
 * effect only when invoked by name, such as through a message.
 */
using UnityEngine;
using System.Collections;

public class MainMenuScript : MonoBehaviour {

	public GameObject mainContainer, helpContainer, quitContainer;
	private bool showHelp, showQuit;

	// Use this for initialization
	void Start () {

		if(PlayerPrefs.HasKey("AppVolume"))
		{
			// Restores the saved mute state; any stored value other than 0 means full volume.
			AudioListener.volume = (PlayerPrefs.GetInt("AppVolume") == 0? 0 : 1);
		}

		showHelp = false; showQuit = false;
	}

    // Update is called once per frame
    void Update()
    {

        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {

            // Help is checked before quit, so if both flags were set, help closes first.
            if (showHelp)
            {
                mainContainer.SetActive(true);
                quitContainer.SetActive(false);
                helpContainer.SetActive(false);
                showHelp = false;
            }
            else if (showQuit)
            {
                mainContainer.SetActive(true);
                quitContainer.SetActive(false);
                helpContainer.SetActive(false);
                showQuit = false;
            }
            else
            {
                mainContainer.SetActive(false);
                quitContainer.SetActive(true);
                helpContainer.SetActive(false);
                showQuit = true;
            }
        }

    }

	#region Public APIs
	void Play()
	{
        Application.LoadLevel(1);
	}

	IEnumerator HelpAfterDelay()
    {
        // The flag is set only after this 0.1 s wait, so the Back handler sees help as open only
        // once the containers have switched.
        yield return new WaitForSeconds(0.1f);
        mainContainer.SetActive(false);
        quitContainer.SetActive(false);
        helpContainer.SetActive(true);
		showHelp = true;
    }
	void Help()
    {
        StartCoroutine(HelpAfterDelay());
    }

    void Share()
	{
        Application.OpenURL("https://play.google.com/store/apps/developer?id=com.example.helicopter.commando.air.strike");
	}

	void More()
	{
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	/// <summary>
	/// Writes the same "AppVolume" key that Start reads, so the choice survives a restart.
	/// </summary>
	void SetMute(bool m)
	{
        if(m)
		{
			AudioListener.volume = 0.0f;
			PlayerPrefs.SetInt("AppVolume", 0);
		}
		else
		{
			AudioListener.volume = 1.0f;
			PlayerPrefs.SetInt("AppVolume", 1);		
		}
	}

	void IsMute(GameObject sender)
	{
        // Any volume other than exactly 1 is reported as muted; this class only ever sets 0 or 1.
        if (AudioListener.volume == 1.0f)
        {
            sender.SendMessage("SetToggeled", false);
        }
        else
        {
            sender.SendMessage("SetToggeled", true);
        }       
	}

	IEnumerator BackToMainMenuAfterDelay()
    {
        yield return new WaitForSeconds(0.1f);
        mainContainer.SetActive(true);
        quitContainer.SetActive(false);
        helpContainer.SetActive(false);
		// Both flags are cleared so the next Back press opens the quit container.
		showHelp = false; showQuit = false;
    }
	void BackToMainMenu()
    {
        StartCoroutine(BackToMainMenuAfterDelay());
    }

	void QuitApplication()
	{
        Application.Quit();
	}
	#endregion
}
