/*
 * Loads the main menu or plays the level, clicks buttons by name and checks which menus are shown,
 * which textures buttons show, what PlayerPrefs holds and what Said reports about ads,
 * leaderboards and best scores. Settings written to PlayerPrefs before Load are expected on the
 * buttons at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuOpensWithAnAdAndTheSavedSettings()
	{
		PlayerPrefs.SetInt("tilt", 1);
		PlayerPrefs.SetInt("rapidfire", 1);
		Load();
		Assert.True(Shown("main_menu"));
		Assert.Contains("show interstitial", Said());
		Assert.Equal("tilt_on", Texture("tilt"));
		Assert.Equal("rapidfire_unlocked", Texture("rapidfire"));
	}

	[Fact]
	public void PlayLoadsTheLevelFromTheMainAndTheOptionsMenu()
	{
		Load();
		// Both are looked up before the click, so the checks see them after level 1 has started
		// loading.
		var loading = Find("loading").GetComponent<GUIText>();
		var play = Find("play").GetComponent<GUITexture>();
		Run("click play");
		Assert.True(loading.enabled);
		Assert.False(play.enabled);
		Assert.Equal(1, Application.loadedLevel);
		Run("wait 1");
		Assert.StartsWith("39.", Text("timer"));

		// A second Load gives a fresh main menu, from which options_play must also load level 1.
		Load();
		Run("click options", "click options_play");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TiltButtonTogglesTheSavedSetting()
	{
		PlayerPrefs.SetInt("tilt", 0);
		Load();
		Run("click tilt");
		Assert.Equal(1, PlayerPrefs.GetInt("tilt"));
		Assert.Equal("tilt_on", Texture("tilt"));
		Run("click tilt");
		Assert.Equal(0, PlayerPrefs.GetInt("tilt"));
		// Off shows the touch_on texture.
		Assert.Equal("touch_on", Texture("tilt"));
	}

	[Fact]
	public void LeaderboardsShowWhenSignedIn()
	{
		Load();
		Run("click leaderboards");
		Assert.Contains("Leaderboards:", Said());
	}

	[Fact]
	public void MoreGamesAsksForAnInterstitial()
	{
		Load();
		Said();
		Run("click moregames");
		Assert.Contains("show interstitial", Said());
		Run("click options", "click options_moregames");
		Assert.Contains("show interstitial", Said());
	}

	[Fact]
	public void RapidFireUnlocksWithoutAVideo()
	{
		PlayerPrefs.SetInt("rapidfire", 0);
		Load();
		Run("click rapidfire");
		Assert.True(Shown("popup"));
		Assert.Equal("Please wait...", Text("popup_text"));
		// While the popup shows Please wait..., 6 s pass; then rapid fire is saved as unlocked and
		// the popup is gone, with no video in between.
		Run("wait 6");
		Assert.Equal(1, PlayerPrefs.GetInt("rapidfire"));
		Assert.Equal("rapidfire_unlocked", Texture("rapidfire"));
		Assert.False(Shown("popup"));

		PlayerPrefs.SetInt("rapidfire", 0);
		Play();
		// Waiting 41 s ends the match, so upgrade is clicked on the end menu, and afterwards its
		// button is hidden.
		Run("wait 41", "click upgrade", "wait 6");
		Assert.Equal(1, PlayerPrefs.GetInt("rapidfire"));
		Assert.False(Find("upgrade").GetComponent<GUITexture>().enabled);
		Assert.False(Shown("popup"));
	}

	[Fact]
	public void OptionsToggleSoundAndMusicAndGoBack()
	{
		PlayerPrefs.SetInt("sound", 1);
		PlayerPrefs.SetInt("music", 1);
		Load();
		var music = Find("music_player").GetComponent<AudioSource>();
		Run("click options");
		Assert.True(Shown("options_menu"));
		Assert.False(Shown("main_menu"));
		Assert.Equal("sound_on", Texture("sound"));
		Run("click sound");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.Equal("sound_off", Texture("sound"));
		Assert.Equal("music_on", Texture("music"));
		// Turning sound off leaves the music playing; only the music button stops the music_player
		// source.
		Assert.True(music.isPlaying);
		Run("click music");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal("music_off", Texture("music"));
		Assert.False(music.isPlaying);
		Run("click options_home");
		Assert.True(Shown("main_menu"));

		Play();
		// The sound setting from the first part still shows, and options_home returns to the end
		// menu the options were opened from.
		Run("wait 41", "click end_options");
		Assert.True(Shown("options_menu"));
		Assert.Equal("sound_off", Texture("sound"));
		Run("click options_home");
		Assert.True(Shown("end_menu"));
	}

	[Fact]
	public void OneMusicPlayerPlaysAcrossLevels()
	{
		PlayerPrefs.SetInt("music", 1);
		Play();
		Run("click pause", "click pause_home", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		// Single fails if going home left more than one MusicController, and Assert.Single does
		// the same for AdsControl.
		Assert.True(Object.FindObjectsOfType<MusicController>().Single().GetComponent<AudioSource>().isPlaying);
		Assert.Single(Object.FindObjectsOfType<AdsControl>());

		PlayerPrefs.SetInt("music", 0);
		Load();
		Assert.False(Object.FindObjectOfType<MusicController>().GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void PopupHidesOnATapOrAfterItsTime()
	{
		Load();
		var popup = Object.FindObjectOfType<MessagePopup>();
		// A message with a time of 2 is still up at 1.9 s and gone at 2.1 s; one shown without a
		// time stays past 5 s until popup_tap is clicked.
		popup.ShowMessage("Hello", 2);
		Run("wait 1.9");
		Assert.Equal("Hello", Text("popup_text"));
		Assert.True(Shown("popup"));
		Run("wait 0.2");
		Assert.False(Shown("popup"));
		popup.ShowMessage("Tap me");
		Run("wait 5");
		Assert.True(Shown("popup"));
		Run("click popup_tap");
		Assert.False(Shown("popup"));
	}

	[Fact]
	public void GuiFollowsTheScreenSize()
	{
		Screen.width = 2048;
		Screen.height = 1536;
		Load();
		var inset = Find("play").GetComponent<GUITexture>().pixelInset;
		Assert.Equal(new[] { 8f, 8, 240, 80 }, new[] { inset.x, inset.y, inset.width, inset.height });
		var text = Find("popup_text").GetComponent<GUIText>();
		Assert.Equal(new Vector2(16, 60), text.pixelOffset);
		Assert.Equal(40, text.fontSize);

		Screen.height = 768;
		var go = new GameObject("wide");
		// The object stays inactive while its components are added: the stub's AddComponent sends
		// Awake at once on an active object, which would come before preserveAspect is set, while
		// here SetActive(true) sends it afterwards.
		go.SetActive(false);
		go.AddComponent<GUITexture>().pixelInset = new Rect(10, 10, 100, 50);
		go.AddComponent<AutoGUISize>().preserveAspect = false;
		go.SetActive(true);
		Assert.Equal(200, go.GetComponent<GUITexture>().pixelInset.width);
	}
}
