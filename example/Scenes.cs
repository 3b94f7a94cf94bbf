using UnityEngine;

/// <summary>
/// The two scenes, built as the editor would lay them out: GUI elements sit on a grid of 8 columns and
/// 16 rows, each in a cell of its own; textures and clips are named placeholders.
/// </summary>
public static class Scenes
{
	public static bool mobile;

	public static void Register()
	{
		Engine.Scenes.Clear();
		Engine.Scenes.Add(Menu);
		Engine.Scenes.Add(Level);
	}

	public static void Menu()
	{
		Debug.Log("level 0 loaded: menu");
		new GameObject("ads").AddComponent<AdsControl>();
		new GameObject("music_player").AddComponent<MusicController>().GetComponent<AudioSource>().clip = new AudioClip { name = "music" };
		var loading = Loading();
		var main = Panel<MainMenu>("main_menu");
		main.initialyVisible = true;
		main.btnPlay = Button(main, "play", 3, 12);
		main.btnMoreGames = Button(main, "moregames", 3, 10);
		main.btnOptions = Button(main, "options", 3, 8);
		main.btnTilt = Button(main, "tilt", 1, 6);
		main.tiltOn = Tex("tilt_on");
		main.touchOn = Tex("touch_on");
		main.btnLeaderboards = Button(main, "leaderboards", 3, 6);
		main.btnAutoUnlock = Button(main, "rapidfire", 5, 6);
		main.autounlocked = Tex("rapidfire_unlocked");
		main.autolocked = Tex("rapidfire_locked");
		main.popup = Popup();
		main.options = Options(main, loading);
		main.loading = loading;
	}

	public static void Level()
	{
		Debug.Log("level 1 loaded: hunt");
		var terrain = new GameObject("terrain") { tag = "terrain" };
		var ground = terrain.AddComponent<BoxCollider>();
		ground.center = new Vector3(0, -0.5f, 0);
		ground.size = new Vector3(400, 1, 400);

		var player = new GameObject("player");
		player.transform.position = new Vector3(0, 1.6f, 0);
		var ctl = player.AddComponent<FPSController>();
		var gun = player.AddComponent<GunHanddle>();
		gun.CurrentGun = player.AddComponent<Gun>();
		var actionCam = new GameObject("action_camera").AddComponent<AS_ActionCamera>();

		var deer = Prefab("deer", new Vector3(1.5f, 2, 1.5f), "idle", "graze", "walk", "dying", "dead", "run");
		var animal = deer.AddComponent<AnimalAI>().GetComponent<AnimalController>();
		animal.idleAnimationNames = new[] { "idle", "graze" };
		animal.walkAnimationName = "walk";
		animal.dyingAnimationName = "dying";
		animal.deadAnimationName = "dead";
		animal.runningAnimationName = "run";
		animal.separateDyingAnim = true;
		animal.walkingSpeed = 1;
		animal.runningSpeed = 4;
		animal.turningSpeed = 90;
		var spawner = new GameObject("deer_spawner").AddComponent<AnimalSpawner>();
		spawner.transform.position = new Vector3(0, 0, 30);
		spawner.spawnRadius = 8;
		spawner.prefab = deer;
		spawner.saturateOnStart = spawner.autospawn = spawner.despawnOnDeath = true;

		var bird = Prefab("bird", Vector3.one, "takeoff", "fly", "shot", "fall", "land");
		var flyer = bird.AddComponent<FlyingAnimalController>();
		flyer.takeoffAnim = "takeoff";
		flyer.flyingAnim = "fly";
		flyer.flyingDeathAnim = "shot";
		flyer.fallingAnim = "fall";
		flyer.landingDeathAnim = "land";
		flyer.flyingSpeed = 6;
		var flockAudio = new GameObject("flock_audio");
		flockAudio.SetActive(false);
		flockAudio.AddComponent<FlockAudio>().GetComponent<AudioSource>().clip = new AudioClip { name = "flock" };
		var target = new GameObject("flock_target");
		target.transform.position = new Vector3(0, 40, 120);
		var despawn = target.AddComponent<BoxCollider>();
		despawn.size = new Vector3(20, 20, 20);
		despawn.isTrigger = true;
		target.AddComponent<ObjectDespawner>();
		var flock = new GameObject("flock_spawner").AddComponent<FlockSpawner>();
		flock.transform.position = new Vector3(0, 0, 60);
		flock.prefab = bird;
		flock.target = target.transform;
		flock.spawnRadius = 5;
		flock.flockAudio = flockAudio.GetComponent<FlockAudio>();

		var hud = new GameObject("hud");
		var timer = hud.AddComponent<GameTimer>();
		timer.display = Text(timer, "timer", 0, 15, "40.00");
		timer.btn_pause = Button(timer, "pause", 7, 15);
		var score = new GameObject("game_score").AddComponent<GameScore>();
		score.display = Text(timer, "score", 2, 15, "0");
		var missed = new GameObject("game_missed").AddComponent<GameScore>();
		missed.display = Text(timer, "missed", 4, 15, "0");

		var controls = hud.AddComponent<MobileControls>();
		controls.mobileControls = mobile;
		controls.actionCam = actionCam;
		controls.gun = gun;
		controls.ctl = ctl;
		controls.shoot = Button(timer, "shoot", 7, 1);
		controls.zoom = Button(timer, "zoom", 7, 3, "zoom2");
		controls.zoom2 = controls.zoom.texture;
		controls.zoom4 = Tex("zoom4");
		controls.reload = Button(timer, "reload", 6, 1);
		controls.fillers = new[] { Button(timer, "filler_left", 0, 7), Button(timer, "filler_right", 7, 7) };

		var pause = new GameObject("pause_menu").AddComponent<PauseMenu>();
		pause.btn_resume = Button(pause, "resume", 3, 10);
		pause.btn_home = Button(pause, "pause_home", 3, 8);

		var loading = Loading();
		var end = Panel<EndGameMenu>("end_menu");
		end.btnRetry = Button(end, "retry", 1, 12);
		end.btnHome = Button(end, "end_home", 1, 10);
		end.btnOptions = Button(end, "end_options", 1, 8);
		end.btnMoregames = Button(end, "end_moregames", 1, 6);
		end.btnUpgrade = Button(end, "upgrade", 1, 4);
		end.score = Text(end, "end_score", 2, 12);
		end.missed = Text(end, "end_missed", 2, 10);
		end.popup = Popup();
		end.options = Options(end, loading);

		var game = new GameObject("game").AddComponent<GameController>();
		game.timer = timer;
		game.score = score;
		game.missed = missed;
		game.actionCam = actionCam;
		game.spawners = new[] { spawner };
		game.flocks = new[] { flock };
		game.endmenu = end;
		game.pauseMenu = pause;
		game.controls = controls;
	}

	static OptionsMenu Options(GUIMenu returnMenu, LoadingMenu loading)
	{
		var options = Panel<OptionsMenu>("options_menu");
		options.returnMenu = returnMenu;
		options.loading = loading;
		options.btnPlay = Button(options, "options_play", 6, 12);
		options.btnMoreGames = Button(options, "options_moregames", 6, 10);
		options.btnSound = Button(options, "sound", 6, 8);
		options.btnMusic = Button(options, "music", 6, 6);
		options.btnHome = Button(options, "options_home", 6, 4);
		options.soundOn = Tex("sound_on");
		options.soundOff = Tex("sound_off");
		options.musicOn = Tex("music_on");
		options.musicOff = Tex("music_off");
		return options;
	}

	static MessagePopup Popup()
	{
		var popup = Panel<MessagePopup>("popup");
		popup.taparea = Button(popup, "popup_tap", 3, 2);
		popup.msg = Text(popup, "popup_text", 4, 2);
		return popup;
	}

	static LoadingMenu Loading()
	{
		var loading = new GameObject("loading_menu").AddComponent<LoadingMenu>();
		loading.msg = Text(loading, "loading", 3, 0, "Loading...");
		return loading;
	}

	/// <summary>
	/// A template kept inactive, with a rigidbody, a box standing on its position and one-second clips.
	/// </summary>
	static GameObject Prefab(string name, Vector3 size, params string[] clips)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		var animation = go.AddComponent<Animation>();
		foreach (var clip in clips)
			animation.AddClip(new AnimationClip { name = clip, length = 1 }, clip);
		go.AddComponent<BulletTarget>().Sounds = new[] { new AudioClip { name = name + "_hit" } };
		go.AddComponent<Rigidbody>();
		var box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0, size.y / 2, 0);
		box.size = size;
		return go;
	}

	static T Panel<T>(string name) where T : Component
	{
		var animation = new GameObject(name).AddComponent<Animation>();
		animation.clip = new AnimationClip { name = name + "_slide", length = 1 };
		animation.AddClip(animation.clip, animation.clip.name);
		return animation.gameObject.AddComponent<T>();
	}

	static GUITexture Button(Component panel, string name, int column, int row, string texture = null)
	{
		var button = Element(panel, name, column, row).AddComponent<GUITexture>();
		button.texture = Tex(texture ?? name);
		button.pixelInset = new Rect(4, 4, 120, 40);
		button.gameObject.AddComponent<AutoGUISize>();
		return button;
	}

	static GUIText Text(Component panel, string name, int column, int row, string text = "")
	{
		var label = Element(panel, name, column, row).AddComponent<GUIText>();
		label.text = text;
		label.fontSize = 20;
		label.pixelOffset = new Vector2(8, 30);
		label.gameObject.AddComponent<AutoGUISize>();
		return label;
	}

	static GameObject Element(Component panel, string name, int column, int row)
	{
		var go = new GameObject(name);
		go.transform.parent = panel.transform;
		go.transform.position = new Vector3(column / 8f, row / 16f, 0);
		return go;
	}

	static Texture Tex(string name)
	{
		return new Texture { name = name };
	}
}
