/*
 * Moves a helicopter around a target point. Each frame, unless paused, it orbits the target once
 * positionAcheived is set; otherwise gameManager.currWave picks one of four approach routines.
 * Every approach routine, on arrival, sets positionAcheived and calls
 * apnaController.HideGun(false), after which only orbiting runs until other code clears the public
 * flag.
 */
using UnityEngine;

public class HeliRotation : MonoBehaviour {

	
	public float rotationSpeed = 5f;
	public float positionMoveSpeed = 8f;
	public Transform target;
	/// <summary>
	/// Cleared after the first arrival at heliStartPos, so later waves 5 and 9 orbit into position
	/// 1 instead of flying straight there again.
	/// </summary>
	private bool moveToStartPos = true;
	[HideInInspector]
	public bool positionAcheived;
	public Transform heliStartPos;
	public GameManagerScript gameManager;
	public ApnaController apnaController;

	private bool isPaused;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		if(isPaused)
			return;

		if(positionAcheived)
		{
			HeliMoveNormal();
		}
		else
		{
			// Waves above 10 match no branch, so the helicopter does not move.
			if(gameManager.currWave == 1 || gameManager.currWave == 5 || gameManager.currWave == 9 )
			{
				if(moveToStartPos)
					HeliMoveToStartingPosition();
				else
					HeliMoveToPosition1();
			}
			else if(gameManager.currWave == 2 || gameManager.currWave == 6 || gameManager.currWave == 10 )
				HeliMoveToPosition2();
			else if(gameManager.currWave == 3 || gameManager.currWave == 7 )
				HeliMoveToPosition3();
			else if(gameManager.currWave == 4 || gameManager.currWave == 8 )
				HeliMoveToPosition4();
		}
	
	}


	void OnPauseGame()
	{
		isPaused = true;
		audio.Pause();
	}
	
	void OnResumeGame()
	{
		isPaused = false;
		audio.Play();
	} 

	/// <summary>
	/// Rotates the offset from pivot and adds pivot back, e.g. point (10,0,0), pivot at origin, 90
	/// degrees about Y gives (0,0,-10).
	/// </summary>
	public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Quaternion angle)
	{
		return angle * (point - pivot) + pivot;
	}

	void HeliMoveNormal()
	{

		transform.LookAt(target);
		// Orbit step of rotationSpeed degrees per second at constant distance; at 5 and 60 frames
		// per second that is about 0.083 degrees a frame.
		transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, -rotationSpeed * Time.deltaTime, 0f));

	}

	void HeliMoveToStartingPosition()
	{
		transform.LookAt(target);
		
		// Arrival counts within 1 unit of heliStartPos; until then it moves straight toward it at
		// positionMoveSpeed units per second.
		if(Vector3.Distance(transform.position, heliStartPos.position) <= 1)
		{
			print ("position1 acheived");
			
			positionAcheived = true;
			apnaController.HideGun(false);
			moveToStartPos = false;
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, heliStartPos.position, positionMoveSpeed * Time.deltaTime);
		}
		
	}

	void HeliMoveToPosition1()
	{

		transform.LookAt(target);

		// Reached when x matches after truncation to int and the helicopter is on the lower-z
		// side; truncation toward zero makes the window about a unit wide, e.g. 3.1 and 3.9 both
		// give 3, and -0.5 and 0.5 both give 0.
		if((int)transform.position.x == (int)target.position.x && transform.position.z < target.position.z)
		{
			print ("position1 acheived");
			
			positionAcheived = true;
			apnaController.HideGun(false);
		}
		else
		{
			// The sign of the x difference picks the orbit direction; positionMoveSpeed is used
			// here as degrees per second, not units.
			if(transform.position.x > target.position.x)
				transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, positionMoveSpeed * Time.deltaTime, 0f));
			else
				transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, -positionMoveSpeed * Time.deltaTime, 0f));
		}
		
	}


	void HeliMoveToPosition2()
	{

		transform.LookAt(target);

		// Position 1's test with axes swapped: z must match after truncation and the helicopter
		// must be on the higher-x side.
		if((int)transform.position.z == (int)target.position.z && transform.position.x > target.position.x)
		{
			print ("position2 acheived");

			positionAcheived = true;
			apnaController.HideGun(false);
		}
		else
		{
			if(transform.position.z > target.position.z)
				transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, positionMoveSpeed * Time.deltaTime, 0f));
			else
				transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, -positionMoveSpeed * Time.deltaTime, 0f));
		}

	}

	void HeliMoveToPosition3()
	{

		transform.LookAt(target);
		
		// Mirror of position 1: matching x, higher-z side.
		if((int)transform.position.x == (int)target.position.x && transform.position.z > target.position.z)
		{
			print ("position3 acheived");
			
			positionAcheived = true;
			apnaController.HideGun(false);
		}
		else
		{
			if(transform.position.x < target.position.x)
				transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, positionMoveSpeed * Time.deltaTime, 0f));
			else
				transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, -positionMoveSpeed * Time.deltaTime, 0f));
		}
		
	}


	void HeliMoveToPosition4()
	{
		
		transform.LookAt(target);
		
		// Mirror of position 2: matching z, lower-x side.
		if((int)transform.position.z == (int)target.position.z && transform.position.x < target.position.x)
		{
			print ("position4 acheived");
			
			positionAcheived = true;
			apnaController.HideGun(false);
		}
		else
		{
			if(transform.position.z < target.position.z)
				transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, positionMoveSpeed * Time.deltaTime, 0f));
			else
				transform.position = RotatePointAroundPivot(transform.position, target.position, Quaternion.Euler(0f, -positionMoveSpeed * Time.deltaTime, 0f));
		}
		
	}


}
