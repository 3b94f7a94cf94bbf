/*
 * On a bullet hit, applies 10000 damage and a small push to the root Status, plays audio, then
 * runs the base handling.
 */
using UnityEngine;

public class Hit_Head : AS_BulletHiter
{
	public override void OnHit(RaycastHit hit, AS_Bullet bullet)
	{
		if (RootObject.GetComponent<Status>()) {
			RootObject.GetComponent<Status>().ApplyDamage(10000, bullet.transform.forward*Random.Range(0, 20), 2);
		}
		AddAudio(hit.point);
		base.OnHit(hit, bullet);
	}
}
