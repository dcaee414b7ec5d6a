/*
 * Runs one level as a chain of waves. Start opens wave 1, and Update watches the current wave's
 * totalEnemies. When that count reaches zero, Update destroys the wave, shows its completion
 * banner and calls StartNextWave seven seconds later; once currWave passes maxWaves, StartNextWave
 * marks the stage complete instead. OnGUI draws one screen per call, picked by checking isPaused,
 * then isGameOver, then isStageComplete. Pausing and resuming send OnPauseGame or OnResumeGame to
 * every GameObject and set Time.timeScale to 0 or 1.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameManagerScript : MonoBehaviour {

	//Editor Variables
	public WaveScript[] allWaves;
	/// <summary>
	/// Its positionAcheived flag is set back to false each time a wave starts.
	/// </summary>
	public HeliRotation helirotation;
	/// <summary>
	/// HideGun(true) is called at every wave start and again in SetGameOver.
	/// </summary>
	public ApnaController apnaController;
	public Texture2D texDialogueBox, texPausedText, texGameOverText, texLevelCompleteText, texMoreLevelsText;
	/// <summary>
	/// Both arrays are indexed by currWaveIndex, so each needs an entry for every wave that gets
	/// started or completed.
	/// </summary>
	public Texture2D[] texWaves, texWavesCompleted;
	public GameObject imgfadeInOut;
	public GUISkin guiSkin;

	//Public Variables
	[HideInInspector] public int currWave;
	/// <summary>
	/// StartNextWave compares currWave against this; after wave 10 is cleared, currWave is 11 and
	/// the stage ends instead of a wave starting.
	/// </summary>
	private const int maxWaves = 10;
	/// <summary>
	/// Always equal to currWave - 1, so it indexes allWaves, texWaves and texWavesCompleted from
	/// zero.
	/// </summary>
	private int currWaveIndex;
	private bool isPaused;
	[HideInInspector] public bool isGameOver;
	private bool isStageComplete;
	/// <summary>
	/// Read once in Start, so every GUI rectangle and banner is laid out for the screen size seen
	/// at that moment.
	/// </summary>
	private float scwidth, scheight;
	/// <summary>
	/// Makes each dialog show only one ad. Resume (the button or Back on Android) sets it back to
	/// true; game over and stage complete end in a scene reload, which resets it.
	/// </summary>
	bool canShowAd = true;

	
	// Use this for initialization
	void Start () {
		
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		HeyzapAds.start( "YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS );

		//Caching Screen Values
		scwidth = Screen.width;	scheight = Screen.height;
		
		currWave = 1;	currWaveIndex = currWave - 1;
		
		// With currWave 1, this activates allWaves[0] and fades in texWaves[0].
		StartNextWave();
		
	}
	
	// Update is called once per frame
	void Update () {

		// After the last wave is destroyed, currWaveIndex equals allWaves.Length, so the bounds
		// check keeps the destroyed entry from being read again.
		if(currWaveIndex < allWaves.Length && allWaves[currWaveIndex].totalEnemies == 0)
		{
			Destroy(allWaves[currWaveIndex].gameObject);
			Debug.Log("Wave Completed");
			// Called before currWave++ so the banner uses the texture of the wave just cleared.
			ShowWaveComplete();
			currWave++;
			currWaveIndex = currWave - 1;
			// The completion banner fades in for 3 s and out for 3 s, so it is gone about a second
			// before the next wave's banner starts.
			Invoke("StartNextWave", 7);
		}

		//If user plays in Androind device the static variable Application.platform is set to "11".
		if( Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			// Back acts as a toggle: when paused it does what the Resume button does, and
			// otherwise it pauses unless a game-over or stage-complete dialog is showing.
			if (isPaused)
			{
				   isPaused = false;
				   canShowAd = true;

				   GameObject[] allObjects = (GameObject[]) FindObjectsOfType(typeof(GameObject));
				   foreach (GameObject go in allObjects)
				   {
					   go.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
				   }
				   Time.timeScale = 1;
			}
			else if(!isGameOver && !isStageComplete)
			{          
		 		isPaused = true;

				GameObject[] allObjects = (GameObject[]) FindObjectsOfType(typeof(GameObject));
				foreach (GameObject go in allObjects)
				{
				   go.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
				}
				Time.timeScale = 0;
			}
			// Returning here skips the P-key check for the rest of this frame.
			return;
		}

		//For windows Pause the game by pressing "P"
		if(Input.GetKeyDown(KeyCode.P) && !isGameOver && !isStageComplete)
		{         
		 	// P only pauses; the game is resumed through the Resume button or Back on Android.
		 	isPaused = true;

			GameObject[] allObjects = (GameObject[]) FindObjectsOfType(typeof(GameObject));
			foreach (GameObject go in allObjects)
			{
			   go.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
			}
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// Because isPaused is tested first, a paused game shows the pause dialog even if another flag
	/// is also set.
	/// </summary>
	void OnGUI()
	{
		if(isPaused)
		{
			if(canShowAd)
			{
				// ANDROID ad show
				Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
				Advertisement.Show("defaultZone", null);

				canShowAd = false;
			}
				
			DrawPauseGUI();
		}
		else if(isGameOver)
		{

			if(canShowAd)
			{
				// HEYZAP ads show
				HZInterstitialAd.fetch("default");
				HZInterstitialAd.show( "default" );
				
				canShowAd = false;
			}

			DrawGameOverGUI();
		}
		else if(isStageComplete)
		{

			if(canShowAd)
			{
				// HEYZAP ads show
				HZInterstitialAd.fetch("default");
				HZInterstitialAd.show( "default" );
				
				canShowAd = false;
			}

			DrawStageCompleteGUI();
		}
		else
		{
			DrawGamePlayGUI();
		}
	}

	void OnDestroy()
	{
		print ("Script was destroyed");
		// Leaving the scene from a dialog would otherwise carry a zero timeScale into the next
		// scene.
		Time.timeScale = 1;
	}

	
	#region Private APIs
	/// <summary>
	/// Pause button sits in the top-right corner, 10% of the screen wide, with its height taken
	/// from the btnPause background's aspect ratio; on a 1280-px screen with a square texture it is
	/// 128x128 at x 1152.
	/// </summary>
	void DrawGamePlayGUI()
	{
		float btnWidth = scwidth * 0.1f;
		float heightWidthRatio = (float)guiSkin.GetStyle("btnPause").normal.background.height / (float)guiSkin.GetStyle("btnPause").normal.background.width;
		
		if(GUI.Button(new Rect(scwidth - btnWidth, 0, btnWidth, btnWidth * heightWidthRatio), string.Empty, guiSkin.GetStyle("btnPause")))
		{
			isPaused = true;
			
			//For the time being we are setting message for every gameobject so that they can stop their audio and other functionalities when game is over.
			GameObject[] allObjects = (GameObject[]) FindObjectsOfType(typeof(GameObject));
			foreach (GameObject go in allObjects)
			{
				go.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
			}
			
			Time.timeScale = 0;
		}		
	}

	void DrawPauseGUI()
	{
		//Draw Dialogue Box
		float width = scwidth * 0.8f;
		// The dialog is 80% of the screen wide and centred; on a 1000x600 screen with a 2:1
		// texture it is 800x400 at (100, 100).
		float heightWidthRatio = (float)texDialogueBox.height / (float)texDialogueBox.width;
		float height = width * heightWidthRatio;
		Rect dialogueRect = new Rect( (scwidth - width) / 2, (scheight - height) / 2, width, height);
		GUI.DrawTexture(dialogueRect, texDialogueBox);

		//Draw Paused Text
		width = dialogueRect.width * 0.4f;
		heightWidthRatio = (float)texPausedText.height / (float)texPausedText.width;
		height = width * heightWidthRatio;
		GUI.DrawTexture(new Rect((scwidth - width) / 2, dialogueRect.y + (dialogueRect.height * 0.08f), width / 1.2f, height / 1.2f), texPausedText);

        //Draw Resume, Replay, Menu button
		width = dialogueRect.width * 0.2f;
		// This aspect ratio is reused for the Menu and Replay buttons as well.
		heightWidthRatio = (float)guiSkin.GetStyle("btnResume").normal.background.height / (float)guiSkin.GetStyle("btnResume").normal.background.width;
		height = width * heightWidthRatio;

        // All three buttons sit at half the dialog's height, with Resume at 15% of its width, Menu
        // centred and Replay at 65%.
        if (GUI.Button(new Rect(dialogueRect.x + (dialogueRect.width * 0.15f), dialogueRect.y + (dialogueRect.height * 0.50f), width, width * heightWidthRatio), string.Empty, guiSkin.GetStyle("btnResume")))
        {
            isPaused = false;
            canShowAd = true;

            //For the time being we are setting message for every gameobject so that they can stop their audio and other functionalities when game is over.
            GameObject[] allObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));
            foreach (GameObject go in allObjects)
            {
               go.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
            }

            Time.timeScale = 1;
        }

        if (GUI.Button(new Rect(dialogueRect.x + ((dialogueRect.width - width) / 2), dialogueRect.y + (dialogueRect.height * 0.50f), width, width * heightWidthRatio), string.Empty, guiSkin.GetStyle("btnMenu")))
        {
            // Scene 0 replaces this one, and OnDestroy restores the timeScale.
            Application.LoadLevel(0);
        }

        if (GUI.Button(new Rect(dialogueRect.x + (dialogueRect.width * 0.65f), dialogueRect.y + (dialogueRect.height * 0.50f), width, width * heightWidthRatio), string.Empty, guiSkin.GetStyle("btnReplay")))
        {
            // Reloading the scene starts again from wave 1 with canShowAd reset.
            Application.LoadLevel(Application.loadedLevelName);
        }
	}

	void DrawGameOverGUI()
	{
		//Draw Dialogue Box
		float width = scwidth * 0.8f;
		float heightWidthRatio = (float)texDialogueBox.height / (float)texDialogueBox.width;
		float height = width * heightWidthRatio;
		Rect dialogueRect = new Rect( (scwidth - width) / 2, (scheight - height) / 2, width, height);
		GUI.DrawTexture(dialogueRect, texDialogueBox);
		
		//Draw Game Over Text
		width = dialogueRect.width * 0.4f;
		heightWidthRatio = (float)texGameOverText.height / (float)texGameOverText.width;
		// Unlike the other titles, the game-over text is drawn at half the height its aspect ratio
		// gives.
		height = width * heightWidthRatio / 2;
		GUI.DrawTexture(new Rect((scwidth - width) / 2, dialogueRect.y + (dialogueRect.height * 0.1f), width, height), texGameOverText);
        
        //Draw Replay and Menu button
		width = dialogueRect.width * 0.2f;
		heightWidthRatio = (float)guiSkin.GetStyle("btnMenu").normal.background.height / (float)guiSkin.GetStyle("btnMenu").normal.background.width;
		height = width * heightWidthRatio;

		// Dividing by 2.2 rather than 2 places the Menu button a little left of centre, while
		// Replay starts at 60% of the dialog width.
		if(GUI.Button(new Rect(dialogueRect.x + ((dialogueRect.width - width) / 2.2f), dialogueRect.y + (dialogueRect.height * 0.55f), width, width * heightWidthRatio), string.Empty, guiSkin.GetStyle("btnMenu")))
		{
			Application.LoadLevel(0);	
		}

		if(GUI.Button(new Rect(dialogueRect.x + (dialogueRect.width * 0.6f), dialogueRect.y + (dialogueRect.height * 0.55f), width, width * heightWidthRatio), string.Empty, guiSkin.GetStyle("btnReplay")))
		{
			Application.LoadLevel(Application.loadedLevelName);	
		}
	}

	void DrawStageCompleteGUI()
	{
		//Draw Dialogue Box
		float width = scwidth * 0.8f;
		float heightWidthRatio = (float)texDialogueBox.height / (float)texDialogueBox.width;
		float height = width * heightWidthRatio;
		Rect dialogueRect = new Rect( (scwidth - width) / 2, (scheight - height) / 2, width, height);
		GUI.DrawTexture(dialogueRect, texDialogueBox);
		
		//Draw LevelComplete Text
		width = dialogueRect.width * 0.45f;
		heightWidthRatio = (float)texLevelCompleteText.height / (float)texLevelCompleteText.width;
		height = width * heightWidthRatio;
		// Two lines of text are stacked at 12% and 35% of the dialog height, above the button row
		// at 55%.
		GUI.DrawTexture(new Rect((scwidth - width) / 2, dialogueRect.y + (dialogueRect.height * 0.12f), width, height), texLevelCompleteText);
		
		//Draw MoreLevels Text
		width = dialogueRect.width * 0.6f;
		heightWidthRatio = (float)texMoreLevelsText.height / (float)texMoreLevelsText.width;
		height = width * heightWidthRatio;
		GUI.DrawTexture(new Rect((scwidth - width) / 2, dialogueRect.y + (dialogueRect.height * 0.35f), width, height), texMoreLevelsText);
		
		//Draw Replay and Menu button
		width = dialogueRect.width * 0.2f;
		heightWidthRatio = (float)guiSkin.GetStyle("btnMenu").normal.background.height / (float)guiSkin.GetStyle("btnMenu").normal.background.width;
		height = width * heightWidthRatio;
		
		if(GUI.Button(new Rect(dialogueRect.x + (dialogueRect.width * 0.2f), dialogueRect.y + (dialogueRect.height * 0.55f), width, width * heightWidthRatio), string.Empty, guiSkin.GetStyle("btnMenu")))
		{
			Application.LoadLevel(0);	
		}

		if(GUI.Button(new Rect(dialogueRect.x + (dialogueRect.width * 0.6f), dialogueRect.y + (dialogueRect.height * 0.55f), width, width * heightWidthRatio), string.Empty, guiSkin.GetStyle("btnReplay")))
		{
			Application.LoadLevel(Application.loadedLevelName);	
		}
	}

	/// <summary>
	/// Writes size, texture and fade settings onto imgfadeInOut and only then clones it, so the
	/// clone carries them into ImgFadeInOut, which fades the clone and destroys it.
	/// </summary>
	void ShowWaveStart()
	{
		GUITexture fadeImg = imgfadeInOut.guiTexture;
	
		float waveWidth = scwidth * 0.4f;
		// 40% of the screen wide, with height kept to the texture's aspect ratio; on a 1000-px
		// screen a 512x128 texture gives a 400x100 banner at x 300.
		float waveHeight = waveWidth * texWaves[currWaveIndex].height / texWaves[currWaveIndex].width;
		fadeImg.pixelInset = new Rect((scwidth - waveWidth) / 2, (scheight - waveHeight) / 2, waveWidth, waveHeight);
		fadeImg.texture = texWaves[currWaveIndex];
		ImgFadeInOut fadeScript = imgfadeInOut.GetComponent<ImgFadeInOut>();
		fadeScript.fadeDuration = 2.0f;
		fadeScript.fadeIn = true;
				
		Instantiate(imgfadeInOut);
	}

	void ShowWaveComplete()
	{
		GUITexture fadeImg = imgfadeInOut.guiTexture;
		
		// The completion banner is twice as wide as the start banner and fades 3 s each way
		// instead of 2.
		float waveWidth = scwidth * 0.8f;
		float waveHeight = waveWidth * texWavesCompleted[currWaveIndex].height / texWavesCompleted[currWaveIndex].width;
		fadeImg.pixelInset = new Rect((scwidth - waveWidth) / 2, (scheight - waveHeight) / 2, waveWidth, waveHeight);
		fadeImg.texture = texWavesCompleted[currWaveIndex];
		ImgFadeInOut fadeScript = imgfadeInOut.GetComponent<ImgFadeInOut>();
		fadeScript.fadeDuration = 3.0f;		
		fadeScript.fadeIn = true;
				
		Instantiate(imgfadeInOut);
	}

	/// <summary>
	/// Runs from Start and then from the Invoke in Update after each cleared wave; activating the
	/// wave object is what gives Update a new totalEnemies to watch.
	/// </summary>
	void StartNextWave()
	{
        if (currWave > maxWaves)
        {
            isStageComplete = true;
        }
        else
        {
            allWaves[currWaveIndex].gameObject.SetActive(true);
            helirotation.positionAcheived = false;
            apnaController.HideGun(true);
            ShowWaveStart();
        }
	}
	#endregion

	
	#region Public APIs
	/// <summary>
	/// The flag makes OnGUI show the game-over dialog, and it also blocks pausing by Back or P. It
	/// sends OnPauseGame to every object but leaves Time.timeScale unchanged.
	/// </summary>
	public void SetGameOver()
	{
		isGameOver = true;
		apnaController.HideGun(true);

		GameObject[] allObjects = (GameObject[]) FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in allObjects)
		{
			go.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
