/*
 * On a bullet hit, damages the root Status by 100 if present, plays hit audio, then runs the base
 * handling.
 */
using UnityEngine;

public class Hit_Body : AS_BulletHiter
{
	public override void OnHit(RaycastHit hit, AS_Bullet bullet)
	{
		if (RootObject.GetComponent<Status>()) {
			// Integer Random.Range excludes its max, so the push scale is 50 to 149 and the last
			// argument is 0 or 1.
			RootObject.GetComponent<Status>().ApplyDamage(100, bullet.transform.forward*Random.Range(50, 150), Random.Range(0, 2));
		}
		AddAudio(hit.point);
		base.OnHit(hit, bullet);
	}
}
