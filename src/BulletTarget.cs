/*
 * Raises bulletHit after the base hit handling and after adding an impact sound at the hit point.
 */
using System;
using UnityEngine;

public class BulletTarget : AS_BulletHiter {

	public event Action bulletHit;

	public override void OnHit (RaycastHit hit, AS_Bullet bullet)
	{
		base.OnHit (hit, bullet);
		AddAudio (hit.point);
		if (bulletHit != null) bulletHit ();
	}

}
