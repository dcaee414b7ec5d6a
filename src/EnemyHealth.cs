using UnityEngine;

public class EnemyHealth : MonoBehaviour {

	public Status status;
	private float maxHealth;

	// Use this for initialization
	void Start () {

		// The starting x scale is taken as full health.
		maxHealth = transform.localScale.x;
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// hp is read as a percentage, so hp 50 with a starting width of 2 gives a width of 1.
		float currHealth  = status.hp / 100f * maxHealth;
		transform.localScale = new Vector3(currHealth, transform.localScale.y,transform.localScale.z );
	}
}
