/*
 * Drives one bird as a state machine through takeoff, flight toward target, a death fall and
 * removal. Start sets up the clips and begins takeoff, and Update steers the rigidbody while the
 * bird is taking off or flying. A BulletTarget hit raises died and turns gravity on. Landing on
 * terrain then plays the landing clip and destroys the object after despawnDropTime seconds.
 * despawned fires only if the object is destroyed while still FLYING.
 */
using UnityEngine;
using System;
using System.Collections;

[RequireComponent(typeof(BulletTarget))]
[RequireComponent(typeof(Animation))]
public class FlyingAnimalController : MonoBehaviour
{
    public string takeoffAnim;
    public string flyingAnim;
    public string flyingDeathAnim;
    public string fallingAnim;
    public string landingDeathAnim;
    public float despawnDropdownSpeed = 0.2f;
    public float despawnDropTime = 3;
    public Transform target;
    public float flyingSpeed;
    BirdState state;

    void setupAnim(string name, WrapMode mode, float ntime, float speed)
    {
        animation[name].wrapMode = mode;
        animation[name].normalizedTime = ntime;
        animation[name].speed = speed;
    }

    void Start()
    {
        setupAnim(takeoffAnim, WrapMode.Once, 0, 1);
        // The flying loop starts at a random point, so birds spawned together flap out of phase.
        setupAnim(flyingAnim, WrapMode.Loop, UnityEngine.Random.value, 1);
        setupAnim(flyingDeathAnim, WrapMode.Once, 0, 1);
        setupAnim(landingDeathAnim, WrapMode.Once, 0, 1);

        state = BirdState.TAKING_OFF;
        StartCoroutine(_takeoff());

        BulletTarget bt = GetComponent<BulletTarget>();
        bt.bulletHit += bulletHit;

        // Gravity stays off until _kill, so the bird falls only after it has been hit.
        rigidbody.useGravity = false;
    }

    IEnumerator _takeoff()
    {
        animation.Play(takeoffAnim);
        yield return new WaitForSeconds(animation[takeoffAnim].length);

        // The switch to FLYING waits the full takeoff clip length, so steering during takeoff uses
        // the TAKING_OFF state; a bird shot meanwhile stays dying.
        if (state != BirdState.TAKING_OFF)
            yield break;
        animation.CrossFade(flyingAnim);
        state = BirdState.FLYING;
    }
    public event Action<FlyingAnimalController> died;
    /// <summary>
    /// died fires before the fall starts; only a bird still taking off or flying dies on a hit.
    /// </summary>
    void bulletHit()
    {
        // A second hit while dying or later is ignored, so died fires at most once per bird.
        if (state != BirdState.TAKING_OFF && state != BirdState.FLYING)
            return;
        if (died != null)
        {
            died(this);
        }
        StartCoroutine(_kill());
    }

    IEnumerator _kill()
    {
        rigidbody.useGravity = true;
        state = BirdState.DYING;
        animation.CrossFade(flyingDeathAnim);

        yield return new WaitForSeconds(animation[flyingDeathAnim].length);

        animation.CrossFade(fallingAnim);
    }
    public event Action despawned;
    public void Despawn()
    {
        // Leaving FLYING here also stops Update's steering and keeps OnDestroy from raising
        // despawned.
        state = BirdState.DESPAWNING;
        rigidbody.isKinematic = true;
    }

    void OnDestroy()
    {
        if(despawned != null && state == BirdState.FLYING)
        {
            despawned();
        }
    }
    void Update()
    {
        if (state == BirdState.TAKING_OFF || state == BirdState.FLYING)
        {
            rigidbody.MoveRotation(Quaternion.LookRotation(target.position - transform.position));
            // The bird moves flyingSpeed units per second along its facing; for example, a speed
            // of 5 with a 0.02 s frame gives 0.1 units.
            rigidbody.MovePosition(transform.position + transform.forward * flyingSpeed * Time.deltaTime);
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Only a dying bird touching an object tagged terrain lands, and moving to DEAD stops
        // later collisions from starting _despawn again.
        if (state == BirdState.DYING && other.collider.tag == "terrain")
        {
            state = BirdState.DEAD;
            StartCoroutine(_despawn());
        }
    }

    IEnumerator _despawn()
    {
        animation.CrossFade(landingDeathAnim);
        yield return new WaitForSeconds(animation[landingDeathAnim].length);
        state = BirdState.DESPAWNING;
        Destroy(gameObject, despawnDropTime);
    }
    enum BirdState
    {
        TAKING_OFF,
        FLYING,
        DYING,
        DEAD,
        DESPAWNING,
    }
}
