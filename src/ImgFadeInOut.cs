/*
 * Fades the alpha of this object's GUITexture and then destroys the object. With fadeIn set, alpha
 * rises from 0 to 1 over fadeDuration and then falls back over the same time, so a 3 s duration
 * lasts about 6 s.
 */
using UnityEngine;
using System.Collections;

public class ImgFadeInOut : MonoBehaviour {
	
	public bool fadeIn = false;
	public float fadeDuration = 3.0f;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(StartFading());
	}

	IEnumerator StartFading()
	{
		if(fadeIn)
		{
			yield return StartCoroutine(Fade(0, 1, fadeDuration));			
		}
		yield return StartCoroutine(Fade(1, 0, fadeDuration));
        Destroy(gameObject);
	}

	IEnumerator Fade(float startLevel, float endLevel, float time)
	{
		float speed = 1.0f/time;
		
		for(float t = 0.0f; t < 1.0 ; t += Time.deltaTime * speed)
		{
			float a = Mathf.Lerp(startLevel, endLevel, t);
			Color newColor = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, a);
            guiTexture.color = newColor;
			yield return 0;
		}	
	}

}
