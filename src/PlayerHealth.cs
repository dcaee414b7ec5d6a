/*
 * Keeps player health between 0 and 100, draws it as a bar inside a frame at the top of the
 * screen, and shows damage through smoke and an explosion. Damage subtracts at once, GradualDamage
 * one point per step with shrinking waits, and both end by calling CheckSmoke, which sets smoke
 * density and triggers game over at zero.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour {

	public float health = 100f;
	public Texture2D frame;
	private Rect framePos;
	public float hOffset,vOffset; 
	public float healthwidth;
	public ParticleSystem blacksmoke;
	public GameObject explosion;
	public GameManagerScript gameManager;
	public Texture2D healthBar;
	public Texture2D texBlood;
	public GameObject fadeOutPref;
	private float scwidth,scheight;
	private bool isPaused;
	private bool isVibrating;
		
	// Use this for initialization
	void Start () {

		// Screen size is read once here, so later layout uses the size at start.
		scwidth = Screen.width;
		scheight = Screen.height;
		CheckSmoke ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnGUI()
	{
		if(isPaused)
			return;

		DrawFrame ();
		DrawBar();
	}



	void OnPauseGame()
	{
		isPaused = true;
	}
	
	void OnResumeGame()
	{
		isPaused = false;
	}


	void DrawFrame()
	{
		float frameWidth = scwidth * 0.6f;
		healthwidth = scwidth * 0.5f ;
		float frameHeight = scheight * 0.1f;

		framePos.x = (scwidth-frameWidth) / 2;
		framePos.y = 0;
		framePos.width = frameWidth ;
		framePos.height = frameHeight ;

		GUI.DrawTexture (framePos,frame);
	}

	void DrawBar()
	{
		Rect bargaugePos = new Rect ();
		// The gauge sits inside the frame, inset by hOffset and vOffset as fractions of the frame
		// size.
		bargaugePos.x = framePos.x * 1.35f + framePos.width * hOffset;
		bargaugePos.y = framePos.y + framePos.height * vOffset;
		bargaugePos.width = healthwidth - (1.3f * healthwidth * hOffset);
		bargaugePos.height = framePos.height - (2*framePos.height *vOffset);

		
		//character health
		bargaugePos.width = (health / 100) * bargaugePos.width;
		// Width is scaled by health: at 40 the bar fills 40 percent of the gauge.
		GUI.DrawTexture (bargaugePos,healthBar);
	}



	public void Damage(float value, bool vibrate)
	{
		health -= value;
		if(health < 0)
			health = 0;

		if(vibrate)
			Handheld.Vibrate ();

		CheckSmoke ();
		Invoke ("Damage",0.1f);
	}



	public IEnumerator GradualDamage(float value, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		health -- ;
		if(health < 0)
			health = 0;

		if(!isVibrating)
			PlayerVibrate();

		// Each step removes one point and restarts with a third of the wait, e.g. value 3, wait
		// 0.9: steps after 0.9, 0.3 and 0.1 seconds; a fractional value such as 2.5 still takes
		// three points.
		if(value > 1)
		{
			StartCoroutine(GradualDamage (value - 1,(waitTime/3f)));
		}
		else
		{
			isVibrating = false;
			CheckSmoke ();
		}
	}

	public void PlayerVibrate()
	{
		Handheld.Vibrate ();
	}

	void CheckSmoke()
	{
		// The first matching threshold wins: health 25 gives 100 particles; at zero the explosion
		// shows and SetGameOver runs only if the game is not already over.
		if(health <= 0)
		{
			explosion.SetActive (true);
			if(!gameManager.isGameOver)
				gameManager.SetGameOver();
		}
		else if(health <=  10)
			blacksmoke.maxParticles = 300;
		else if(health <=  20)
			blacksmoke.maxParticles = 200;
		else if(health <=  30)
			blacksmoke.maxParticles = 100;
		else if(health <=  50)
			blacksmoke.maxParticles = 50;
		else 
			blacksmoke.maxParticles = 0;
	
	}

}
