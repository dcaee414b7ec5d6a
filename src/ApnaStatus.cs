/*
 * Forwards damage to the linked PlayerHealth, passing amount and vibration choice unchanged.
 */
using UnityEngine;

public class ApnaStatus : MonoBehaviour {

	public PlayerHealth playerHp;


	void Start () {
	
	}
	

	void Update () {
	
	}

	public void ApplyDamage(float percentDamage, bool vibrate)
	{
		playerHp.Damage (percentDamage, vibrate);
	}
}
