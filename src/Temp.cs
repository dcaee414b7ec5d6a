/*
 * A GUITexture button that keeps its texture's aspect ratio, grows by scaleFacator pixels while
 * hovered or pressed, and loads scene 1 when a touch on it ends.
 */
using UnityEngine;

public class Temp : MonoBehaviour {

	public float scaleFacator = 10;
	Rect origRect;

	// Use this for initialization
	void Start () 
	{
		// Height follows the texture's aspect at the current width; a 200-px-wide inset with a
		// 256x128 texture becomes 100 px tall.
		float height = guiTexture.pixelInset.width * guiTexture.texture.height / guiTexture.texture.width;
		guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x, guiTexture.pixelInset.y, guiTexture.pixelInset.width, height);
		// Saved after the height fix, so hover and press always return to the corrected size.
		origRect = guiTexture.pixelInset;
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Only the first touch is tested, and HitTest uses the current pixelInset, which may
        // already be enlarged.
        if (Input.touchCount > 0 && guiTexture.HitTest(Input.GetTouch(0).position))
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                print("Touch has began on image");
            }

            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                print("Touch is on image");
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                print("Touch is moving on image");
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                print("Touch has been ended on image");
                Application.LoadLevel(1);
            }
        }
	}

	void OnMouseEnter()
	{
		Debug.Log("OnMouseEnter");
		// Grows each side by scaleFacator and shifts the origin by half of it, keeping the centre
		// fixed; with 10, a 200x100 rect at (50, 50) becomes 210x110 at (45, 45).
		Rect modified = new Rect(origRect.x - scaleFacator / 2, origRect.y - scaleFacator / 2, origRect.width + scaleFacator, origRect.height + scaleFacator);
		guiTexture.pixelInset = modified;
	}
    
    void OnMouseExit()
	{
		Debug.Log("OnMouseExit");
		guiTexture.pixelInset = origRect;
	}
    
    void OnMouseDown()
	{
		Debug.Log("OnMouseDown");
		Rect modified = new Rect(origRect.x - scaleFacator / 2, origRect.y - scaleFacator / 2, origRect.width + scaleFacator, origRect.height + scaleFacator);
		guiTexture.pixelInset = modified;
	}
    
    void OnMouseUp()
	{
		Debug.Log("OnMouseUp");
		// Resets to the saved rect even if the pointer is still over the image.
		guiTexture.pixelInset = origRect;
	}
}
