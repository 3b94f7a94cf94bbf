/*
 * Drives the game through GameTest's Play or Load and scripted Run commands for mouse, keys,
 * touches and tilt, then checks ammo, zoom level, camera preset and yaw. The static properties
 * re-read the scene on each access, so each assert sees the state after the last Run.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ControlTests : GameTest
{
	static int Ammo { get { return Gun.CurrentGun.Ammo; } }
	static int Preset { get { return Object.FindObjectOfType<AS_ActionCamera>().PresetIndex; } }
	static bool Filler { get { return Find("filler_left").GetComponent<GUITexture>().enabled; } }

	[Fact]
	public void DesktopShootsZoomsFiresBurstsAndAims()
	{
		Play();
		Run("click 500 350");
		Assert.Equal(9, Ammo);
		Run("rightclick");
		Assert.Equal(1, Gun.GetZoomLevel());
		Run("rightclick");
		Assert.Equal(2, Gun.GetZoomLevel());
		Run("rightclick");
		Assert.Equal(0, Gun.GetZoomLevel());
		// Starting from 9 rounds, ammo between 1 and 4 after LeftControl and 1 s means a burst of
		// 5 to 8 shots on preset 1; 1.5 s later the preset is back to 0 and the gun holds 10.
		Run("key LeftControl", "wait 1");
		Assert.Equal(1, Preset);
		Assert.InRange(Ammo, 1, 4);
		Run("wait 1.5");
		Assert.Equal(0, Preset);
		Assert.Equal(10, Ammo);
		Run("mouse 10 5");
		Assert.Equal(10, Yaw, 3);
	}

	[Fact]
	public void TouchZoomsShootsReloadsAndAims()
	{
		PlayerPrefs.SetInt("rapidfire", 1);
		PlayerPrefs.SetInt("tilt", 0);
		Scenes.mobile = true;
		Play();
		// On touch the first shoot tap only zooms: level 1 with ammo still 10, and only the second
		// tap fires.
		Run("touch began 1 shoot", "touch ended 1 shoot");
		Assert.Equal(1, Gun.GetZoomLevel());
		Assert.True(Find("zoom").GetComponent<GUITexture>().enabled);
		Assert.True(Filler);
		Assert.Equal(10, Ammo);
		Run("touch began 1 shoot", "touch ended 1 shoot");
		Assert.Equal(9, Ammo);
		Run("touch began 2 zoom");
		Assert.Equal(2, Gun.GetZoomLevel());
		Assert.Equal("zoom4", Texture("zoom"));
		Run("touch began 2 zoom");
		Assert.Equal(0, Gun.GetZoomLevel());
		Assert.False(Find("zoom").GetComponent<GUITexture>().enabled);
		Assert.Equal("zoom2", Texture("zoom"));
		Run("touch began 1 shoot", "touch began 2 reload");
		Assert.Equal(10, Ammo);
		Assert.Equal(0, Gun.GetZoomLevel());
		Assert.False(Filler);
		Run("touch began 3 500 300", "touch moved 3 560 300");
		float yaw = Yaw;
		Run("wait 0.5");
		Assert.True(Yaw > yaw + 1);
		Run("touch ended 3 560 300");
		yaw = Yaw;
		Run("wait 0.5");
		Assert.Equal(yaw, Yaw);
		// Two began events on finger 1 held 0.2 s with rapid fire on fire more than once and
		// switch to preset 1; with it off the same hold fires once.
		Run("touch began 1 shoot", "touch began 1 shoot", "wait 0.2", "touch ended 1 shoot", "wait 0.5");
		Assert.Equal(1, Preset);
		Assert.True(Ammo < 9);
	}

	[Fact]
	public void HoldingShootWithoutRapidFireFiresOnce()
	{
		PlayerPrefs.SetInt("rapidfire", 0);
		Scenes.mobile = true;
		Play();
		Run("touch began 1 shoot", "touch began 1 shoot", "wait 0.2", "touch ended 1 shoot", "wait 0.5");
		Assert.Equal(0, Preset);
		Assert.Equal(9, Ammo);
	}

	[Fact]
	public void TiltAimsOutsideTheDeadZone()
	{
		PlayerPrefs.SetInt("tilt", 1);
		Scenes.mobile = true;
		Load();
		// Tilt 0.05 lies inside the dead zone and leaves yaw at 0; 0.2 turns it, and a tap
		// elsewhere does not stop the turning.
		Run("tilt 0.05 -0.7071 -0.7071", "click play", "wait 0.5");
		Assert.Equal(0, Yaw, 3);
		Run("tilt 0.2 -0.7071 -0.7071", "wait 0.1");
		float yaw = Yaw;
		Assert.True(yaw > 1);
		Run("touch began 3 500 300", "touch ended 3 500 300", "wait 0.1");
		Assert.True(Yaw > yaw);
	}
}
