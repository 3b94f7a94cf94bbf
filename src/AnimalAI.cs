/*
 * Drives an AnimalController with random wandering. After a random pause it picks a ground point
 * within roamRadius of the current position and walks there, or less often runs. It stops for good
 * when the animal dies.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AnimalController))]
public class AnimalAI : MonoBehaviour {

	AnimalController ctl;

	public float roamRadius = 2.0f;
	public float roamDelay = 5.0f;
	public float roamDelayDelta = 2.0f;
	public float runProbability = 0.1f;

	void Start () {
		ctl = GetComponent<AnimalController>();
		ctl.died += (obj) => { StopAllCoroutines(); };
		StartCoroutine(_aiRoutine());
	}

	private IEnumerator _aiRoutine () {
		while (true) {
			// With the defaults 5 and 2, the pause falls between 3 and 7 seconds.
			var dt = Random.Range(roamDelay - roamDelayDelta, roamDelay + roamDelayDelta);
			yield return new WaitForSeconds(dt);
			// The 2D circle sample maps onto the XZ plane, with its y going into z.
			var rnd = roamRadius * Random.insideUnitCircle;
			var pos = transform.position;
			pos.x += rnd.x;
			pos.z += rnd.y;
			// The ray starts 100 units above the picked point and is cast down to find the ground
			// height there; a point with no ground below is skipped.
			pos.y += 100.0f;
			RaycastHit hit;
			if (!Physics.Raycast(new Ray(pos, Vector3.down), out hit)) continue;

			if (Random.value < runProbability) {
				ctl.RunToPosition(hit.point);
			} else {
				ctl.RoamToPosition(hit.point);
			}
		}
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = Color.green;
		// The gizmo draws the roam radius as 32 segments of 11.25 degrees each.
		var rot = Quaternion.AngleAxis(360.0f / 32.0f, Vector3.up);
		var frwd = transform.forward * roamRadius;
		for (int i = 0; i < 32; ++i) {
			var nev = rot * frwd;
			Gizmos.DrawLine(transform.position + frwd, transform.position + nev);
			frwd = nev;
		}
	}

}
