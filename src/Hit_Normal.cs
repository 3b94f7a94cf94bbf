/*
 * On a bullet hit, deals no damage: it only plays audio, then runs the base handling.
 */
using UnityEngine;

public class Hit_Normal : AS_BulletHiter
{
	public override void OnHit(RaycastHit hit, AS_Bullet bullet)
	{
		AddAudio(hit.point);
		base.OnHit(hit, bullet);
	}
}
