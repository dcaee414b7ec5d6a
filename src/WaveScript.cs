using UnityEngine;

public class WaveScript : MonoBehaviour {

	// Enemies of this wave still alive; the wave is complete at 0.
	public int totalEnemies;
}
