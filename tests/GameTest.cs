/*
 * Base class for tests that play the game through the same text commands the example program reads
 * from standard input, with printed text captured. Each constructor sends the console to its own
 * writer, clears the mobile flag, sets a 1024x768 screen and registers the scenes, so every test
 * starts from the same settings. Play loads scene 0, waits, then clicks play. Test parallelization
 * is off because the console and these settings are shared statics.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as a player does: the example's scenes and commands, with what they print kept in output.
/// </summary>
public abstract class GameTest
{
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		Scenes.mobile = false;
		Screen.width = 1024;
		Screen.height = 768;
		Scenes.Register();
	}

	protected static void Run(params string[] lines)
	{
		foreach (var line in lines)
			Commands.Run(line);
	}

	protected static void Load()
	{
		Engine.Load(0);
		Run("wait 0.1");
	}

	protected static void Play()
	{
		Load();
		Run("click play", "wait 0.1");
	}

	protected string Said()
	{
		var said = output.ToString();
		// Clearing after reading means each Said call returns only text printed since the previous
		// call.
		output.GetStringBuilder().Clear();
		return said;
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static string Text(string name) { return Find(name).GetComponent<GUIText>().text; }
	protected static string Texture(string name) { return Find(name).GetComponent<GUITexture>().texture.name; }
	/// <summary>
	/// A panel counts as shown when its slide animation runs backwards, with negative speed.
	/// </summary>
	protected static bool Shown(string panel) { return Find(panel).GetComponent<Animation>()[panel + "_slide"].speed < 0; }
	protected static GunHanddle Gun { get { return Object.FindObjectOfType<GunHanddle>(); } }
	protected static MobileControls Controls { get { return Object.FindObjectOfType<MobileControls>(); } }
	protected static float Yaw { get { var f = Gun.transform.forward; return Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg; } }

	/// <summary>
	/// Turns the view with the mouse towards the point, led by how far it moves before the bullet flies.
	/// </summary>
	protected static void AimAt(Transform target, float lead = 0)
	{
		var player = Gun.transform;
		// Points from the player to the target's collider-centre height, moved lead units along
		// the target's facing.
		var d = target.position + target.forward * lead + Vector3.up * target.GetComponent<BoxCollider>().center.y - player.position;
		var f = player.forward;
		// The turn is the angle between the target direction and the current view, so a target 90°
		// to the right gives a yaw of 90.
		float yaw = Mathf.Atan2(d.x, d.z) - Mathf.Atan2(f.x, f.z);
		float pitch = Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) - Mathf.Atan2(f.y, Mathf.Sqrt(f.x * f.x + f.z * f.z));
		// Invariant culture keeps a dot as the decimal separator on any machine.
		Run(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", yaw * Mathf.Rad2Deg, pitch * Mathf.Rad2Deg));
	}
}
