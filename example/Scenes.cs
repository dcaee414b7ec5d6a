// The two scenes, built in code as Unity would load them, with blank placeholder textures (sizes only).
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The builders only create objects and set fields; no Start runs until the next Engine.Frame,
/// which first starts every active, unstarted behaviour.
/// </summary>
static class Scenes {
	/// <summary>
	/// The GameObject constructor registers the object in Engine.objects, so every object made here
	/// belongs to the scene being built.
	/// </summary>
	static GameObject Object(string name, float x = 0, float y = 0, float z = 0, bool active = true) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	static Texture2D Texture(string name, int width, int height) => new Texture2D(width, height) { name = name };

	/// <summary>
	/// The style and its texture share one name, and GUI records that name for each draw.
	/// </summary>
	static GUIStyle Style(string name, int width = 256, int height = 128) => new GUIStyle { name = name, normal = { background = Texture(name, width, height) } };

	// Scene 0: the OnGUI menu, the panel menu with its buttons, the message-driven menu and the image button.
	public static void MainMenu() {
		var menu = Object("MainMenu").AddComponent<MainMenu>();
		menu.exit = Object("ExitDialog", active: false);
		(menu.Title, menu.T_Pos) = (Style("Title"), new Rect(340, 40, 600, 150));
		(menu.Playbtn, menu.P_Pos) = (Style("Playbtn"), new Rect(490, 220, 300, 120));
		(menu.SoundOn, menu.son_Pos) = (Style("SoundOn"), new Rect(490, 360, 300, 120));
		(menu.SoundOff, menu.sof_Pos) = (Style("SoundOff"), new Rect(490, 360, 300, 0));
		(menu.RateUs, menu.rs_Pos) = (Style("RateUs"), new Rect(490, 500, 300, 120));
		(menu.MoreGames, menu.mg_Pos) = (Style("MoreGames"), new Rect(490, 640, 300, 120));

		// All three panels start active; the panel menu and every button share these same three
		// objects.
		var panels = new[] { Object("MainPanel"), Object("HelpPanel"), Object("QuitPanel") };
		var panelMenu = Object("Menu").AddComponent<MainMenuScript1>();
		(panelMenu.mainPanel, panelMenu.helpPanel, panelMenu.quitPanel) = (panels[0], panels[1], panels[2]);
		panelMenu.mainAudio = panelMenu.gameObject.AddComponent<AudioSource>();
		// Play only sets isPlaying, so the menu music reads as playing from the start.
		panelMenu.mainAudio.Play();
		// Order matters: SoundOn and SoundOff sit at indexes 2 and 3, and each is then given the
		// other's object as btnSoundToggle.
		var buttons = new[] { "Play", "Help", "SoundOn", "SoundOff", "Back", "No", "Yes" }.Select(n => Object(n).AddComponent<MainButtons>()).ToArray();
		foreach (var b in buttons) (b.mainPanel, b.helpPanel, b.quitPanel) = (panels[0], panels[1], panels[2]);
		(buttons[2].btnSoundToggle, buttons[3].btnSoundToggle) = (buttons[3].gameObject, buttons[2].gameObject);

		// Only the main container starts active; the help and quit containers start hidden.
		var script = Object("MenuScript").AddComponent<MainMenuScript>();
		(script.mainContainer, script.helpContainer, script.quitContainer) =
			(Object("MainContainer"), Object("HelpContainer", active: false), Object("QuitContainer", active: false));
		// Its Start finds MenuScript through GameObject.Find, which skips inactive objects, so
		// MenuScript must stay active.
		Object("SoundToggle").AddComponent<SoundToggle>();

		var image = Object("PlayImage").AddComponent<GUITexture>();
		image.gameObject.AddComponent<Temp>();
		(image.texture, image.pixelInset) = (Texture("PlayImage", 400, 100), new Rect(40, 40, 200, 0));
	}

	// Scene 1: ten waves, the Apache circling Target, one soldier, its health bar and an animated character.
	public static void Game() {
		var target = Object("Target");
		var heliStart = Object("HeliStart", 0, 15, -30);
		var manager = Object("GameManager").AddComponent<GameManagerScript>();
		// The Apache starts 40 units behind HeliStart along z, and both are at height 15.
		var apache = Object("Apache", 0, 15, -70);
		var heli = apache.AddComponent<HeliRotation>();
		apache.AddComponent<AudioSource>().Play();
		var health = apache.AddComponent<PlayerHealth>();
		apache.AddComponent<ApnaStatus>().playerHp = health;
		var controller = apache.AddComponent<ApnaController>();
		controller.gun = Object("Gun");
		apache.AddComponent<PlayerRotation>();
		(heli.target, heli.heliStartPos, heli.gameManager, heli.apnaController) = (target.transform, heliStart.transform, manager, controller);
		(health.frame, health.healthBar, health.texBlood) = (Texture("frame", 512, 64), Texture("healthBar", 256, 32), Texture("texBlood", 256, 256));
		(health.hOffset, health.vOffset, health.gameManager) = (0.05f, 0.2f, manager);
		health.blacksmoke = apache.AddComponent<ParticleSystem>();
		health.explosion = Object("Explosion", active: false);

		// Ten inactive waves, Wave1 to Wave10, each given three enemies by the next loop.
		manager.allWaves = Enumerable.Range(1, 10).Select(i => Object("Wave" + i, active: false).AddComponent<WaveScript>()).ToArray();
		foreach (var w in manager.allWaves) w.totalEnemies = 3;
		(manager.helirotation, manager.apnaController) = (heli, controller);
		manager.texDialogueBox = Texture("texDialogueBox", 512, 256);
		manager.texPausedText = Texture("texPausedText", 256, 64);
		manager.texGameOverText = Texture("texGameOverText", 256, 64);
		manager.texLevelCompleteText = Texture("texLevelCompleteText", 256, 64);
		manager.texMoreLevelsText = Texture("texMoreLevelsText", 256, 64);
		manager.texWaves = Enumerable.Range(1, 10).Select(i => Texture("texWave" + i, 256, 64)).ToArray();
		manager.texWavesCompleted = Enumerable.Range(1, 10).Select(i => Texture("texWaveCompleted" + i, 256, 64)).ToArray();
		var banner = new GameObject("WaveBanner");
		// Taken out of Engine.objects like a prefab: Frame never runs its scripts and
		// GameObject.Find never sees it, while Object.Instantiate makes a registered copy.
		Engine.objects.Remove(banner);
		banner.AddComponent<GUITexture>();
		banner.AddComponent<ImgFadeInOut>();
		manager.imgfadeInOut = banner;
		manager.guiSkin = new GUISkin { customStyles = new[] { Style("btnPause", 128, 128), Style("btnResume"), Style("btnMenu"), Style("btnReplay") } };

		var soldier = Object("Soldier");
		var ai = soldier.AddComponent<EnemyFakeAI>();
		ai.navAgent = soldier.AddComponent<NavMeshAgent>();
		soldier.AddComponent<Animation>();
		// Eight points 45 degrees apart on a circle of radius 20 at height 0: Dest1 at (20, 0, 0),
		// Dest3 at about (0, 0, 20).
		ai.AllDestinations = Enumerable.Range(0, 8).Select(i => Object("Dest" + (i + 1), 20 * MathF.Cos(i * MathF.PI / 4), 0, 20 * MathF.Sin(i * MathF.PI / 4)).transform).ToArray();
		// currentDest starts as the soldier's own transform, not as one of the eight points.
		ai.currentDest = soldier.transform;
		ai.runAnim = new AnimationClip { name = "Run" };
		ai.StaticAnimations = new[] { new AnimationClip { name = "Standing_Firing_Up" }, new AnimationClip { name = "Standing_Aiming" } };
		ai.myFlash = Object("MuzzleFlash", active: false);
		var bar = Object("SoldierHealthBar", 0, 2, 0);
		bar.transform.localScale = new Vector3(2, 0.2f, 1);
		// The bar is a separate object above the soldier, but the Status it reads is added to the
		// soldier itself.
		bar.AddComponent<EnemyHealth>().status = soldier.AddComponent<Status>();

		var character = Object("Character");
		character.AddComponent<Animator>();
		character.AddComponent<MyAnimator>();
	}
}

// The menu's toggle widget: asks MenuScript whether sound is muted and prints what it is told.
public class SoundToggle : MonoBehaviour {

	void Start () {
		// Passes its own object as the argument; with the default RequireReceiver, a missing
		// IsMute logs an error.
		GameObject.Find("MenuScript").SendMessage("IsMute", gameObject);
	}

	/// <summary>
	/// Private, but SendMessage still reaches it, since Engine.Call looks up methods of any access.
	/// </summary>
	void SetToggeled (bool toggled) {
		print("SoundToggle: muted " + toggled);
	}
}
