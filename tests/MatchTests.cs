/*
 * Plays the hunting level with scripted clicks, keys and waits and checks the timer, score and
 * missed texts, how deer and birds move, die and are replaced, the pause and end menus and the
 * saved best score. The last test swaps scene 0 for an empty one and builds its own gun and
 * targets, so hit zones are tested without the level.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MatchTests : GameTest
{
	/// <summary>
	/// Invariant culture makes the dot in a text like 38.95 parse the same under any machine
	/// culture.
	/// </summary>
	static float Timer { get { return float.Parse(Text("timer"), CultureInfo.InvariantCulture); } }

	/// <summary>
	/// Nearest to the world origin, not to the gun; First throws when no T is in the scene.
	/// </summary>
	static Transform Nearest<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().Select(a => a.transform).OrderBy(t => t.position.magnitude).First();
	}

	[Fact]
	public void TimerCountsDownAndEndsTheMatch()
	{
		Play();
		Run("wait 1");
		Assert.Matches(@"^\d\d\.\d\d$", Text("timer"));
		Assert.InRange(Timer, 38.8f, 39);
		Said();
		Run("wait 40");
		Assert.Equal("00.00", Text("timer"));
		Assert.False(Controls.Enabled);
		Assert.True(Shown("end_menu"));
		Assert.Equal(Text("score"), Text("end_score"));
		Assert.Equal(Text("missed"), Text("end_missed"));
		Assert.Contains("show interstitial", Said());
		Run("click pause");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Find("resume").GetComponent<GUITexture>().enabled);
	}

	[Fact]
	public void PauseFreezesTimeAndResumes()
	{
		Play();
		Run("click pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Find("resume").GetComponent<GUITexture>().enabled);
		Assert.False(Controls.Enabled);
		var time = Text("timer");
		Run("wait 2");
		Assert.Equal(time, Text("timer"));
		Run("click resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Controls.Enabled);
		Run("click pause", "click pause_home", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DeerRoamAndAShotOneDiesAndIsReplaced()
	{
		Play();
		var deer = Object.FindObjectsOfType<AnimalController>();
		Assert.Equal(5, deer.Length);
		var start = deer.Select(d => d.transform.position).ToList();
		Run("wait 8");
		Assert.Contains(deer, d => Vector3.Distance(d.transform.position, start[System.Array.IndexOf(deer, d)]) > 0.1f);
		var shot = Nearest<AnimalController>();
		AimAt(shot);
		Run("click 500 350", "wait 1.1", "click 500 350", "wait 0.1");
		Assert.Equal("1", Text("score"));
		Assert.Equal(5, Object.FindObjectsOfType<AnimalController>().Length);
		var y = shot.position.y;
		Run("wait 2");
		Assert.True(shot.position.y < y);
		Run("wait 3");
		// The stub's == counts a destroyed object as null, so this passes once the deer is
		// destroyed even though the variable still holds it.
		Assert.True(shot == null);
		Assert.Equal(5, Object.FindObjectsOfType<AnimalController>().Length);
	}

	[Fact]
	public void ShotBirdScoresFallsLandsAndIsRemovedOnce()
	{
		Play();
		Run("wait 12");
		Assert.Equal(4, Object.FindObjectsOfType<FlyingAnimalController>().Length);
		Run("wait 3");
		var flock = Object.FindObjectOfType<FlockAudio>().transform;
		var birds = Object.FindObjectsOfType<FlyingAnimalController>().Select(b => b.transform).ToList();
		// The flock sits at the mean position of its four birds, within 0.01.
		Assert.True(Vector3.Distance(flock.position, birds.Aggregate(Vector3.zero, (a, b) => a + b.position) / 4) < 0.01f);
		var bird = Nearest<FlyingAnimalController>();
		float timer = Timer;
		AimAt(bird, 0.3f);
		Run("key LeftControl", "wait 0.05");
		Assert.Equal("10", Text("score"));
		// A shot bird gives 10 points and about 10 s: the timer gains 10 less the 0.05 s waited,
		// inside the 9.8 to 10 range.
		Assert.InRange(Timer, timer + 9.8f, timer + 10);
		Run("wait 0.25");
		Assert.Equal("10", Text("score"));
		Run("wait 2");
		Assert.True(bird.position.y < 1);
		Run("wait 5");
		Assert.True(bird == null);
		Run("wait 15");
		Assert.True(flock == null);
	}

	[Fact]
	public void BirdShotDuringTakeoffStillFallsAndIsRemoved()
	{
		Play();
		// The first flock comes 10 to 12 s in; the bound keeps a broken spawn from hanging the run.
		for (int i = 0; i < 650 && Object.FindObjectsOfType<FlyingAnimalController>().Length == 0; ++i)
			Run("wait 0.02");
		// 650 waits of 0.02 s cap the search at 13 s; shooting 0.8 s after the first bird appears
		// hits it during takeoff.
		Run("wait 0.8");
		var bird = Nearest<FlyingAnimalController>();
		// Shoots from above, so no deer stands in the line of fire.
		Gun.transform.position += Vector3.up * 10;
		AimAt(bird, 0.3f);
		Run("click 500 350", "wait 0.05");
		Assert.Equal("10", Text("score"));
		Run("wait 6");
		Assert.True(bird == null);
	}

	[Fact]
	public void BirdsReachingTheDespawnAreaAreMissed()
	{
		Play();
		Run("wait 29");
		Assert.Equal("4", Text("missed"));
		Assert.True(Object.FindObjectsOfType<FlyingAnimalController>().Length <= 4);
	}

	[Fact]
	public void EndOfMatchSavesAndReportsOnlyANewBest()
	{
		// With the best reset to 0 the first score of 1 is a new best, saved and reported; the
		// retry scores 1 again, which only ties, so nothing is reported.
		PlayerPrefs.SetInt("lvl1", 0);
		Play();
		AimAt(Nearest<AnimalController>());
		Run("click 500 350", "wait 41");
		Assert.Equal("1", Text("end_score"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl1"));
		Assert.Contains("highscore reported", Said());
		Run("click retry", "wait 1");
		Assert.StartsWith("39.", Text("timer"));
		AimAt(Nearest<AnimalController>());
		Run("click 500 350", "wait 40");
		Assert.Equal("1", Text("end_score"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl1"));
		Assert.DoesNotContain("highscore", Said());
		Run("click end_home", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void HitZonesDamageTheirRootsStatus()
	{
		// An empty scene action makes Load(0) give a bare scene holding only the objects built
		// below.
		Engine.Scenes[0] = () => { };
		Engine.Load(0);
		var gun = new GameObject("player").AddComponent<GunHanddle>();
		gun.CurrentGun = gun.gameObject.AddComponent<Gun>();
		gun.CurrentGun.SemiAuto = true;
		var head = Target<Hit_Head>();
		var body = Target<Hit_Body>();
		var plain = Target<Hit_Normal>();

		Shoot(gun, head);
		// The head shot leaves the root at -9900 hp, and it is still there 4.9 s later and gone
		// 0.2 s after that; a body shot leaves 0 and a plain hit 100.
		Assert.Equal(-9900, head.hp);
		Run("wait 4.9");
		Assert.True(head);
		Run("wait 0.2");
		Assert.False(head);
		Shoot(gun, body);
		Assert.Equal(0, body.hp);
		Shoot(gun, plain);
		Assert.Equal(100, plain.hp);
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "hit");
	}

	/// <summary>
	/// Builds a Status root with a child zone holding a BoxCollider and the hit type T with one
	/// clip named hit; the root is returned because damage is read from its hp.
	/// </summary>
	static Status Target<T>() where T : AS_BulletHiter
	{
		var root = new GameObject(typeof(T).Name).AddComponent<Status>();
		var zone = new GameObject("zone");
		zone.transform.parent = root.transform;
		zone.AddComponent<BoxCollider>();
		zone.AddComponent<T>().Sounds = new[] { new AudioClip { name = "hit" } };
		return root;
	}

	/// <summary>
	/// A new gun has no rotation, so world forward is its aim and the target 10 units ahead is in
	/// line; moving it 100 below afterwards keeps it out of the next shot.
	/// </summary>
	static void Shoot(GunHanddle gun, Status target)
	{
		target.transform.position = gun.transform.position + Vector3.forward * 10;
		gun.Shoot();
		Run("wait 0.05");
		target.transform.position = Vector3.down * 100;
	}
}
