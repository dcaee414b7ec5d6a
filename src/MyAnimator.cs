/*
 * Reads the movement axes each frame and feeds them, plus a sprint value of 0.2 while Fire1 is
 * held, to the Animator during physics steps.
 */
using UnityEngine;

public class MyAnimator : MonoBehaviour {

	internal Animator animator;

	public float v;
	public float h;
	public float sprint;

	void Start () 
	{
		animator = GetComponent<Animator> ();

	}

	void Update ()
	{
	
		v = Input.GetAxis ("Vertical");
		h = Input.GetAxis ("Horizontal");

		Sprint ();
	}

	void FixedUpdate()
	{
		animator.SetFloat ("walk", v);
		animator.SetFloat ("turn", h);
		animator.SetFloat ("sprint", sprint);
	}

	void Sprint()
	{
		if(Input.GetButton ("Fire1"))
			sprint = 0.2f;
		else 
			sprint = 0;
	}
}
