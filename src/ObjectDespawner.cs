/*
 * Destroys the whole game object of whatever enters this trigger.
 */
using UnityEngine;

public class ObjectDespawner : MonoBehaviour
{
	
	void OnTriggerEnter (Collider other)
	{
        Destroy(other.gameObject);
	}
}
