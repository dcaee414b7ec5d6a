using UnityEngine;

public class Status : MonoBehaviour {

	// Health as a percentage.
	public float hp = 100;
}
