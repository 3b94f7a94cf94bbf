using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's commands, one a line; each runs frames of 1/60 s and prints its result.
/// </summary>
public static class Commands
{
	public const float Frame = 1f / 60;

	public static void Run(string line)
	{
		var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Vector3 p;
		float x, y, z;
		KeyCode key;
		TouchPhase phase;
		int finger;
		if (w.Length == 0)
			return;
		if (w[0] == "click" && Point(w, 1, out p))
		{
			Input.mousePosition = p;
			Input.mouseButtonsDown.Add(0);
			Step(1, "clicked at " + p);
		}
		else if (w[0] == "rightclick" && w.Length == 1)
		{
			Input.mouseButtonsDown.Add(1);
			Step(1, "right clicked");
		}
		else if (w[0] == "key" && w.Length == 2 && Enum.TryParse(w[1], out key) && Enum.IsDefined(key) && key != KeyCode.None)
		{
			Input.keysDown.Add(key);
			Step(1, "pressed " + key);
		}
		else if (w[0] == "mouse" && w.Length == 3 && Number(w[1], out x) && Number(w[2], out y))
		{
			Input.axes["Mouse X"] = x;
			Input.axes["Mouse Y"] = y;
			Step(2, "moved the mouse " + x + " " + y);
		}
		else if (w[0] == "touch" && w.Length > 3 && Enum.TryParse(w[1], true, out phase) && Enum.IsDefined(phase) && int.TryParse(w[2], out finger) && Point(w, 3, out p))
		{
			Input.touches = new[] { new Touch { fingerId = finger, position = p, phase = phase } };
			Step(1, "touch " + phase + " " + finger + " at " + p);
		}
		else if (w[0] == "tilt" && w.Length == 4 && Number(w[1], out x) && Number(w[2], out y) && Number(w[3], out z))
		{
			Input.acceleration = new Vector3(x, y, z);
			Console.WriteLine("tilt " + Input.acceleration);
		}
		else if (w[0] == "wait" && w.Length == 2 && Number(w[1], out x))
		{
			Step(Mathf.RoundToInt(x / Frame), "waited " + x + " s");
		}
		else if (w[0] == "show" && w.Length == 1)
		{
			Show();
		}
		else
		{
			Console.WriteLine("unknown command or name: " + line);
		}
	}

	static void Step(int frames, string result)
	{
		for (int i = 0; i < frames; i++)
			Engine.Step(Frame);
		Console.WriteLine(result);
	}

	static bool Number(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// X Y, or the centre of the named GUI element, in screen pixels.
	/// </summary>
	static bool Point(string[] w, int i, out Vector3 p)
	{
		float x, y;
		p = Vector3.zero;
		if (w.Length == i + 2 && Number(w[i], out x) && Number(w[i + 1], out y))
		{
			p = new Vector3(x, y, 0);
			return true;
		}
		var element = w.Length == i + 1 ? Object.FindObjectsOfType<GUIElement>().FirstOrDefault(e => e.gameObject.name == w[i]) : null;
		if (element == null)
			return false;
		var area = Area(element);
		p = new Vector3(area.x + area.width / 2, area.y + area.height / 2, 0);
		return true;
	}

	static Rect Area(GUIElement element)
	{
		var texture = element as GUITexture;
		var inset = texture != null ? texture.pixelInset : new Rect(((GUIText)element).pixelOffset.x, ((GUIText)element).pixelOffset.y, 0, 0);
		return new Rect(element.transform.position.x * Screen.width + inset.x, element.transform.position.y * Screen.height + inset.y, inset.width, inset.height);
	}

	static void Show()
	{
		Console.WriteLine("level " + Application.loadedLevel + ", time " + Time.time.ToString("F2") + ", timeScale " + Time.timeScale);
		foreach (var text in Object.FindObjectsOfType<GUIText>().Where(t => t.enabled))
			Console.WriteLine(text.gameObject.name + "=" + text.text);
		foreach (var texture in Object.FindObjectsOfType<GUITexture>().Where(t => t.enabled))
		{
			var area = Area(texture);
			Console.WriteLine(texture.gameObject.name + "[" + texture.texture.name + "] (" + area.x + "," + area.y + " " + area.width + "x" + area.height + ")");
		}
		foreach (var animation in Object.FindObjectsOfType<Animation>().Where(a => a.clip != null))
			Console.WriteLine(animation.gameObject.name + (animation[animation.clip.name].speed < 0 ? " shown" : " hidden"));
		var gun = Object.FindObjectOfType<GunHanddle>();
		if (gun != null)
		{
			var f = gun.transform.forward;
			Console.WriteLine("player yaw " + (Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg).ToString("F1") + ", pitch " + (Mathf.Atan2(f.y, Mathf.Sqrt(f.x * f.x + f.z * f.z)) * Mathf.Rad2Deg).ToString("F1")
				+ ", zoom " + gun.GetZoomLevel() + ", ammo " + gun.CurrentGun.Ammo);
		}
		foreach (var target in Object.FindObjectsOfType<BulletTarget>())
			Console.WriteLine(target.gameObject.name + " " + target.transform.position);
	}
}
