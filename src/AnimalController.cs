/*
 * Moves and animates a ground animal through an action state (idle, walking, running, despawning)
 * and a life state (living, dying, dead). A move order sets a target that FixedUpdate steers
 * toward each physics step; once the animal is within 0.1 units it goes idle and the idle clips
 * cycle again. A bullet hit reported by BulletTarget starts the death sequence, which raises died.
 * A Despawn call made from that event sinks the body and destroys it after the dead animation.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(BulletTarget))]
public class AnimalController : MonoBehaviour {

	public string[] idleAnimationNames;
	public string walkAnimationName;
	public string dyingAnimationName;
	public string deadAnimationName;
	public string runningAnimationName;

	public bool separateDyingAnim;

	public float walkingSpeed;
	public float runningSpeed;
	public float turningSpeed;

	private enum ActionState {
		IDLE,
		WALKING,
		RUNNING,
		ATTACKING,
		DESPAWNING
	}
	private enum LifeState {
		LIVING,
		DYING,
		DEAD
	}

	private LifeState lifeState;
	private ActionState actionState;
	public float despawnDropdownSpeed = 0.2f;
	public float despawnDropTime = 3.0f;
	public event System.Action<AnimalController> died;

	Vector3 targetPos;
	/// <summary>
	/// Generation counter for cycleIdleAnims; each start bumps it, so any older loop stops at its
	/// next check.
	/// </summary>
	int idleLoop;

	void Start () {
		var bullet = GetComponent<BulletTarget>();
		bullet.bulletHit += bulletHit;

		foreach (var a in idleAnimationNames) {
			// A random start time per idle clip keeps several animals of the same kind out of
			// step.
			setupAnim(a, WrapMode.PingPong, Random.value, 1.0f);
		}
		actionState = ActionState.IDLE;
		StartCoroutine(cycleIdleAnims());

		setupAnim(walkAnimationName, WrapMode.PingPong, 0.0f, 1.0f);
		setupAnim(dyingAnimationName, WrapMode.Once, 0.0f, 1.0f);
		if (separateDyingAnim) {
			setupAnim(deadAnimationName, WrapMode.PingPong, 0.0f, 1.0f);
		} else {
			// Without a separate dying clip, the dead clip plays the fall itself, so it clamps on
			// its last frame instead of looping.
			setupAnim(deadAnimationName, WrapMode.ClampForever, 0.0f, 1.0f);
		}
		setupAnim(runningAnimationName, WrapMode.PingPong, 0.0f, 1.0f);

		lifeState = LifeState.LIVING;
	}

	void setupAnim (string name, WrapMode mode, float ntime, float speed) {
		animation[name].wrapMode = mode;
		animation[name].normalizedTime = ntime;
		animation[name].speed = speed;
	}

	IEnumerator cycleIdleAnims () {
		// Ends as soon as the animal moves or dies, or a newer loop starts; FixedUpdate restarts it
		// on arrival.
		int loop = ++idleLoop;
		while (lifeState == LifeState.LIVING && actionState == ActionState.IDLE && loop == idleLoop) {
			var rnd = Random.Range(0, idleAnimationNames.Length);
			animation.Play(idleAnimationNames[rnd]);
			yield return new WaitForSeconds(animation[idleAnimationNames[rnd]].length);
		}
	}
	
	void bulletHit () {
		if (lifeState == LifeState.LIVING) {
			StartCoroutine(_kill());
		}
	}

	IEnumerator _kill () {
		lifeState = LifeState.DYING;
		if (separateDyingAnim) {
			animation.CrossFade(dyingAnimationName);
			yield return new WaitForSeconds(animation[dyingAnimationName].length);
		}
		lifeState = LifeState.DEAD;
		animation.CrossFade(deadAnimationName);
		// Handlers run synchronously here, so a Despawn called from one has already set DESPAWNING
		// before the check after the wait below.
		if (died != null) died(this);
		yield return new WaitForSeconds(animation[deadAnimationName].length);
		if (actionState == ActionState.DESPAWNING) {
			Destroy(gameObject, despawnDropTime);
		}
	}

	public void RoamToPosition (Vector3 p) {
		if (lifeState == LifeState.LIVING) {
			actionState = ActionState.WALKING;
			targetPos = p;
			animation.CrossFade(walkAnimationName);
		}
	}

	public void RunToPosition (Vector3 p) {
		if (lifeState == LifeState.LIVING) {
			actionState = ActionState.RUNNING;
			targetPos = p;
			animation.CrossFade(runningAnimationName);
		}
	}

	public void Despawn () {
		actionState = ActionState.DESPAWNING;
		// A kinematic body is not driven by gravity or forces, so only the Translate in
		// FixedUpdate moves it down.
		rigidbody.isKinematic = true;
	}

	void FixedUpdate () {
		if (lifeState == LifeState.LIVING) {
			if (actionState == ActionState.RUNNING || actionState == ActionState.WALKING) {
				var movespeed = walkingSpeed;
				if (actionState == ActionState.RUNNING) movespeed = runningSpeed;
				// Example: walkingSpeed 2 with a 0.02 s fixed step moves the animal 0.04 units per
				// step.
				movespeed *= Time.fixedDeltaTime;

				var startRot = transform.rotation;
				transform.LookAt(targetPos);
				var endRot = transform.rotation;
				// Turning is capped at turningSpeed degrees per second, while the step below uses
				// the forward direction left by LookAt.
				rigidbody.MoveRotation(Quaternion.RotateTowards(startRot, endRot, turningSpeed * Time.fixedDeltaTime));
				rigidbody.MovePosition(transform.position + transform.forward * movespeed);
				if (Vector3.Distance(rigidbody.position, targetPos) < 0.1f) {
					actionState = ActionState.IDLE;
					StartCoroutine(cycleIdleAnims());
				}
			}
		} else if (lifeState == LifeState.DEAD && actionState == ActionState.DESPAWNING) {
			transform.Translate(despawnDropdownSpeed * Time.deltaTime * Vector3.down);
		}
	}

}
