/*
 * Shows or hides the assigned gun: HideGun(true) deactivates its object.
 */
using UnityEngine;

public class ApnaController : MonoBehaviour {

	public GameObject gun;

	public void HideGun(bool hide)
	{
		gun.SetActive(!hide);
	}
}
