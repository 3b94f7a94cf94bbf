/*
 * Keeps a group of up to maxGroupSize living animals around this point, placing each on the ground
 * under a random spot within spawnRadius. A death removes the animal from the group, optionally
 * starts its despawn and is forwarded through animalDeath. The freed slot lets the auto-spawn loop
 * add an animal every spawnDelay seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalSpawner : MonoBehaviour {

	public Vector3 spawnOffset;
	public bool autospawn;
	public bool saturateOnStart;
	public float spawnRadius = 2.0f;
	public float spawnDelay = 2.0f;
	public int maxGroupSize = 5;
	public GameObject prefab;

	public bool despawnOnDeath;

	public event System.Action<AnimalController> animalDeath;
	List<AnimalController> spawns;

	void Start () {
		spawns = new List<AnimalController>();
		if (saturateOnStart)
			for(int i = 0; i < maxGroupSize; ++i)
				Spawn();
		if (autospawn)
			StartCoroutine(_autoSpawn());
	}

	public void Spawn (bool force = false) {
		// force adds an animal even when the group is full.
		if(spawns.Count < maxGroupSize || force) {
			var obj = Instantiate(prefab) as GameObject;
			var spwnRel = Random.insideUnitCircle * spawnRadius;
			var spwnAbs = transform.position;
			spwnAbs.x += spwnRel.x;
			spwnAbs.z += spwnRel.y;
			// The ray starts 100 units up so it finds the ground height under the chosen point.
			spwnAbs.y += 100.0f;
			RaycastHit hit;
			Physics.Raycast(new Ray(spwnAbs, Vector3.down), out hit);
			obj.transform.position = hit.point + spawnOffset;

			var ctl = obj.GetComponent<AnimalController>();
			ctl.died += SpawnDied;
			spawns.Add(ctl);
		}
	}

	void SpawnDied (AnimalController animal) {
		spawns.Remove(animal);
		if (despawnOnDeath)
			animal.Despawn();
		if (animalDeath != null) animalDeath(animal);
	}

	IEnumerator _autoSpawn () {
		while (true) {
			if(spawns.Count < maxGroupSize)
				Spawn();
			yield return new WaitForSeconds(spawnDelay);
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
