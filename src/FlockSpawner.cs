/*
 * Spawns numBirds birds on the ground at random spots within spawnRadius. Each bird is aimed at
 * target and wired to the optional death and despawn callbacks. All birds from one call share a
 * new FlockAudio instance that follows their centre.
 */
using UnityEngine;

public class FlockSpawner : MonoBehaviour {

	public GameObject prefab;
	public Transform target;
	public float spawnRadius;
	public FlockAudio flockAudio;

	public void SpawnFlock (int numBirds, System.Action<FlyingAnimalController> deathCallback, System.Action missedCallback) {
		FlockAudio aud = Instantiate(flockAudio) as FlockAudio;
		for(int i = 0; i < numBirds; i++)
		{
			var obj = Instantiate(prefab) as GameObject;
			var spwnRel = Random.insideUnitCircle * spawnRadius;
			var spwnAbs = transform.position;
			spwnAbs.x += spwnRel.x;
			spwnAbs.z += spwnRel.y;
			// As in the other spawners, a downward ray cast from 100 units up finds the ground
			// under each spot.
			spwnAbs.y += 100.0f;
			RaycastHit hit;
			Physics.Raycast(new Ray(spwnAbs, Vector3.down), out hit);
			obj.transform.position = hit.point;
			
			var ctl = obj.GetComponent<FlyingAnimalController>();
			if (deathCallback != null) ctl.died += deathCallback;
			if (missedCallback != null) ctl.despawned += missedCallback;

			ctl.target = target;
			aud.AddFlockElement(obj.transform);
		}
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = Color.green;
		var rot = Quaternion.AngleAxis(360.0f / 32.0f, Vector3.up);
		var frwd = transform.forward * spawnRadius;
		for (int i = 0; i < 32; ++i) {
			var nev = rot * frwd;
			Gizmos.DrawLine(transform.position + frwd, transform.position + nev);
			frwd = nev;
		}
	}
}
