/*
 * Draws a main menu scaled from a 1280x800 layout to the screen, with buttons that load scene 1,
 * toggle global audio or open external pages. Escape swaps this menu for the exit object.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

   public GameObject exit;

   

   public GUIStyle Title;
   public Rect T_Pos;

   public GUIStyle Playbtn;
   public Rect P_Pos;

   public GUIStyle SoundOn;
   public Rect son_Pos;
   public GUIStyle SoundOff;
   public Rect sof_Pos;

   public GUIStyle RateUs;
   public Rect rs_Pos;

   public GUIStyle MoreGames;
   public Rect mg_Pos;

   

    /// <summary>
    /// GUI rects are laid out in this 1280x800 space, and OnGUI stretches them to the real screen
    /// size.
    /// </summary>
    private float native_width = 1280f;
    private float native_height = 800f;

   void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown("escape"))
        {
            exit.SetActive(true);
            gameObject.SetActive(false);
        }
	}
    void OnGUI()
    {
        // For example, a 1920x1080 screen gives rx 1.5 and ry 1.35, so a rect at x 100 draws at x
        // 150.
        float rx = Screen.width / native_width;
        float ry = Screen.height / native_height;
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));

        GUI.Box(T_Pos, string.Empty, Title);
     // In the else-if chain, a click skips drawing the remaining buttons for that GUI event.
     if (GUI.Button(P_Pos, string.Empty, Playbtn))
            Application.LoadLevel(1);
     else if (GUI.Button(son_Pos, string.Empty, SoundOn))
     {
         AudioListener.volume = 0;
         // Zero height hides the sound-on button and 120 shows sound-off, so only one toggle can
         // be clicked.
         son_Pos.height = 0f;
         sof_Pos.height = 120f;

     }
     else if (GUI.Button(sof_Pos, string.Empty, SoundOff))
     {
         AudioListener.volume = 1;
         son_Pos.height = 120f;
         sof_Pos.height = 0f;
     }

     else if (GUI.Button(rs_Pos, string.Empty, RateUs))
         Application.OpenURL("https://play.google.com/store/apps/developer?id=com.example.helicopter.commando.air.strike");
     else if (GUI.Button(mg_Pos, string.Empty, MoreGames))
         Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");

    }
}
