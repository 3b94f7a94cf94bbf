/*
 * Moves its audio source to the average position of its flock members, skipping destroyed ones,
 * and destroys itself once none remain.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class FlockAudio : MonoBehaviour {

	List<Transform> flock;

	public void AddFlockElement (Transform element) {
		if (flock == null) {
			flock = new List<Transform>();
		}
		flock.Add(element);

	}

	public void Update () {
		var pos = Vector3.zero;
		int count = 0;
		for (int i = 0; i < flock.Count; ++i) {
			if (flock[i] != null) {
				pos += flock[i].position;
				++count;
			}
		}
		if (count == 0)
			Destroy(gameObject);
		else {
			// Example: birds at (0,0,0) and (2,0,4) put the source at (1,0,2).
			pos /= count;
			transform.position = pos;
		}

	}

}
