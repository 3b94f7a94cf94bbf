// Replacement for the gun kit that the scripts build on: view control, gun, bullets, hit zones, health and the action camera.
using UnityEngine;

/// <summary>
/// Turns the view by the aim rate, in degrees, every frame until the next Aim call.
/// </summary>
public class FPSController : MonoBehaviour
{
	public float Sensitivity = 1;
	Vector2 rate;
	float yaw, pitch;

	public void Aim(Vector2 rate)
	{
		this.rate = rate;
	}

	void Update()
	{
		yaw += rate.x * Sensitivity;
		pitch = Mathf.Clamp(pitch + rate.y * Sensitivity, -80, 80);
		transform.rotation = Quaternion.Euler(-pitch, yaw, 0);
	}
}

public class Gun : MonoBehaviour
{
	public bool SemiAuto;
	public int ClipSize = 10;
	public int Ammo = 10;
	public float BoltTime = 1;
}

public class GunHanddle : MonoBehaviour
{
	public Gun CurrentGun;
	float nextShot;
	bool raised;
	int zoomLevel;

	public void Shoot()
	{
		if (CurrentGun.Ammo > 0 && (CurrentGun.SemiAuto || Time.time >= nextShot))
		{
			CurrentGun.Ammo--;
			nextShot = Time.time + CurrentGun.BoltTime;
			var bullet = new GameObject("AS_Bullet");
			bullet.transform.position = transform.position;
			bullet.transform.rotation = transform.rotation;
			bullet.AddComponent<AS_Bullet>();
		}
	}

	public void Reload()
	{
		CurrentGun.Ammo = CurrentGun.ClipSize;
		ZoomReset();
	}

	public void Zoom()
	{
		raised = !raised;
		zoomLevel = 1;
	}

	public void ZoomAdjust(int n)
	{
		if (raised)
			zoomLevel += n;
	}

	public void ZoomReset()
	{
		raised = false;
	}

	public int GetZoomLevel()
	{
		return raised ? zoomLevel : 0;
	}
}

public class AS_Bullet : MonoBehaviour
{
	void Start()
	{
		RaycastHit hit;
		AS_BulletHiter hiter = null;
		if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit))
			hiter = hit.collider.GetComponent<AS_BulletHiter>();
		if (hiter != null)
			hiter.OnHit(hit, this);
		else
			Destroy(gameObject);
	}
}

public class AS_BulletHiter : MonoBehaviour
{
	public GameObject RootObject;
	public AudioClip[] Sounds;

	void Awake()
	{
		if (RootObject == null)
			RootObject = transform.root.gameObject;
	}

	/// <summary>
	/// The bullet ends here.
	/// </summary>
	public virtual void OnHit(RaycastHit hit, AS_Bullet bullet)
	{
		Destroy(bullet.gameObject);
	}

	public void AddAudio(Vector3 point)
	{
		if (Sounds != null && Sounds.Length > 0)
			AudioSource.PlayClipAtPoint(Sounds[Random.Range(0, Sounds.Length)], point);
	}
}

public class Status : MonoBehaviour
{
	public float hp = 100;
	public float deadTime = 5;
	bool dead;

	public void ApplyDamage(float damage, Vector3 push, int deathType)
	{
		hp -= damage;
		if (hp <= 0 && !dead)
		{
			dead = true;
			if (rigidbody != null)
				rigidbody.velocity = push;
			Destroy(gameObject, deadTime);
		}
	}
}

/// <summary>
/// The bullet-following camera; nothing renders here, so it keeps its preset and enabled state.
/// </summary>
public class AS_ActionCamera : MonoBehaviour
{
	public int PresetIndex;
}
