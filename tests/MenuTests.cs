/*
 * Drives the main menu in its several forms. These are the OnGUI menu clicked at screen points,
 * the panel menu answering OnClick, the MenuScript answering named messages, and an image button
 * handled by pointer and touch. Muting writes AppVolume to PlayerPrefs, and each test gets a fresh
 * prefs file, so a Program.Start inside a test shows what survives a restart. In the panel and
 * MenuScript menus, Escape acts as a back key only after the platform is switched to Android.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	/// <summary>
	/// The log line the rate button must print.
	/// </summary>
	const string RateUs = "Application.OpenURL https://play.google.com/store/apps/developer?id=com.example.helicopter.commando.air.strike";
	/// <summary>
	/// The log line the more games button must print.
	/// </summary>
	const string MoreGames = "Application.OpenURL https://play.google.com/store/apps/developer?id=Example+Studio";

	/// <summary>
	/// Active flags of the main, help and quit panels, in that order.
	/// </summary>
	static bool[] Panels() => new[] { Active("MainPanel"), Active("HelpPanel"), Active("QuitPanel") };

	[Fact]
	public void OnGuiMenuMutesOpensStoresAndLoadsTheGameAtAnyScale() {
		// Clicks beside the buttons must open no link and load no scene.
		var beside = Do("click 100 100", "click 640 350");
		Assert.DoesNotContain("OpenURL", beside);
		Assert.DoesNotContain("Loaded scene", beside);
		Assert.Equal(1, AudioListener.volume);
		Do("click 640 420", "wait 0.02");
		Assert.Equal(0, AudioListener.volume);
		// While muted, SoundOn is drawn with height 0 and SoundOff with its full height of 120, so
		// only the muted face shows.
		Assert.True(Drawn("Button SoundOn (x:490.00, y:360.00, width:300.00, height:0.00)") && Drawn("Button SoundOff (x:490.00, y:360.00, width:300.00, height:120.00)"));
		Do("click 640 420");
		Assert.Equal(1, AudioListener.volume);
		Assert.Contains(RateUs, Do("click 640 560"));
		Assert.Contains(MoreGames, Do("click 640 700"));
		(Screen.width, Screen.height) = (2560, 1600);
		Assert.Contains("Loaded scene 1 Game", Do("click 1280 560"));

		// Restarting reopens the menu, and here Escape opens the exit dialog even though the
		// platform is still the Linux player.
		Program.Start();
		Do("key Escape");
		Assert.True(Active("ExitDialog"));
		Assert.False(Active("MainMenu"));
	}

	[Fact]
	public void MenuButtonsSwitchPanelsAndKeepTheVolumeAcrossStarts() {
		Do("wait 0.02", "send Help OnClick");
		Assert.Equal(new[] { false, true, false }, Panels());
		Assert.True(Active("SoundOn") && !Active("SoundOff"));
		Do("send SoundOn OnClick");
		Assert.Equal((0f, 0), (AudioListener.volume, PlayerPrefs.GetInt("AppVolume")));
		Assert.True(Active("SoundOff") && !Active("SoundOn"));

		// Resetting the live volume before the restart shows that the muted state is reloaded from
		// AppVolume.
		AudioListener.volume = 1;
		Program.Start();
		Do("wait 0.02");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Active("SoundOff") && !Active("SoundOn"));
		Do("send SoundOff OnClick");
		Assert.Equal((1f, 1), (AudioListener.volume, PlayerPrefs.GetInt("AppVolume")));
		Assert.True(Active("SoundOn") && !Active("SoundOff"));
		Do("send Help OnClick", "send Back OnClick");
		Assert.Equal(new[] { true, false, false }, Panels());
		Assert.Contains("Application.Quit", Do("send Yes OnClick"));
		Assert.Contains("Loaded scene 1 Game", Do("send Play OnClick"));
	}

	[Fact]
	public void MenuScriptAnswersItsMessages() {
		Do("send MenuScript Help");
		// Help takes effect after a short delay, within 0.1 seconds, rather than at once.
		Assert.False(Active("HelpContainer"));
		Do("wait 0.1");
		Assert.True(Active("HelpContainer") && !Active("MainContainer"));
		Do("send MenuScript BackToMainMenu", "wait 0.1");
		Assert.True(Active("MainContainer") && !Active("HelpContainer"));
		Do("send MenuScript SetMute false");
		Assert.Equal((1f, 1), (AudioListener.volume, PlayerPrefs.GetInt("AppVolume")));
		Do("send MenuScript SetMute true");
		Assert.Equal((0f, 0), (AudioListener.volume, PlayerPrefs.GetInt("AppVolume")));
		// IsMute replies to the named object with the current mute state.
		Assert.Contains("SoundToggle: muted True", Do("send MenuScript IsMute SoundToggle"));
		Assert.Contains(RateUs, Do("send MenuScript Share"));
		Assert.Contains(MoreGames, Do("send MenuScript More"));

		Do("platform Android", "key Escape");
		Assert.True(Active("QuitContainer") && !Active("MainContainer"));
		Do("key Escape");
		Assert.True(Active("MainContainer") && !Active("QuitContainer"));
		// On Android, back from help returns to the main container instead of opening quit.
		Do("send MenuScript Help", "wait 0.1", "key Escape");
		Assert.True(Active("MainContainer") && !Active("HelpContainer"));
		Assert.Contains("Application.Quit", Do("send MenuScript QuitApplication"));
		Assert.Contains("Loaded scene 1 Game", Do("send MenuScript Play"));
	}

	[Fact]
	public void AndroidBackWalksThePanelsAndPausesTheMusicOnQuit() {
		Do("wait 0.02");
		Assert.Equal(new[] { true, false, false }, Panels());
		var music = Get<AudioSource>("Menu");
		Do("platform Android", "key Escape");
		Assert.Equal(new[] { false, false, true }, Panels());
		// Opening the quit panel pauses the menu music, and leaving it resumes the music.
		Assert.False(music.isPlaying);
		Do("key Escape");
		Assert.Equal(new[] { true, false, false }, Panels());
		Assert.True(music.isPlaying);
		Do("send Help OnClick", "key Escape");
		Assert.Equal(new[] { true, false, false }, Panels());
	}

	[Fact]
	public void BackIsIgnoredOffAndroid() {
		Do("wait 0.02", "send Help OnClick", "key Escape");
		Assert.Equal(new[] { false, true, false }, Panels());
		Assert.True(Active("MainContainer") && !Active("QuitContainer"));
		// Off Android, Escape in the game does not pause either.
		Do("send Play OnClick", "key Escape", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Drawn("Button btnResume"));
	}

	[Fact]
	public void ImageButtonGrowsUnderThePointerAndATouchOnItStartsTheGame() {
		var image = Get<GUITexture>("PlayImage");
		Do("wait 0.02");
		Assert.Equal(new Rect(40, 40, 200, 50), image.pixelInset);
		Do("mouse 140 735");
		// Hovering grows the inset by 5 pixels on each side, so (40, 40, 200, 50) becomes (35, 35,
		// 210, 60).
		Assert.Equal(new Rect(35, 35, 210, 60), image.pixelInset);
		Do("mouse 600 100");
		Assert.Equal(new Rect(40, 40, 200, 50), image.pixelInset);
		var log = Do("click 140 735");
		Assert.Contains("OnMouseDown", log);
		Assert.Contains("OnMouseUp", log);
		// A click fires OnMouseDown and OnMouseUp and leaves the inset at its normal size.
		Assert.Equal(new Rect(40, 40, 200, 50), image.pixelInset);
		// A touch that ends off the image loads nothing, and one that ends on it loads the game.
		Assert.DoesNotContain("Loaded scene", Do("touch 600 100 Ended"));
		Assert.Contains("Loaded scene 1 Game", Do("touch 140 735 Ended"));
	}
}
