/*
 * Turns player input into aiming, shooting, zooming and reloading on the gun and the FPS
 * controller, either from touches and device tilt or, when mobileControls is off, from mouse and
 * keyboard. Tilt aiming and rapid fire are stored as PlayerPrefs flags through the static helpers
 * and read once in Start. Input is handled only while Enabled is set, which GameController clears
 * when paused or finished. The zoom button and scope filler overlays are shown and hidden in step
 * with the zoom level, and the rapid-fire burst runs as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class MobileControls : MonoBehaviour
{
    public static void SetTiltControls(bool state)
    {
        PlayerPrefs.SetInt("tilt", state ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetTiltControlsStatus()
    {
        return PlayerPrefs.GetInt("tilt", 0) != 0;
    }

    public static bool IsRapidFireUnlocked()
    {
        return PlayerPrefs.GetInt("rapidfire", 0) != 0;
    }

    public static void UnlockRapidFire()
    {
        PlayerPrefs.SetInt("rapidfire", 1);
        PlayerPrefs.Save();
    }

    public AS_ActionCamera actionCam;
    public GunHanddle gun;
    public FPSController ctl;
    public GUITexture shoot, zoom;
    public Texture zoom2, zoom4;
    public GUITexture[] fillers;
    public GUITexture reload;
    public float rapidTimeout = 0.1f, aimSensitivity = 0.5f;
    public float tiltRestAngle = 45, fullTiltAngle = 25;
    public int maxZoomLevel = 3;
    public float tiltDeadZone = 0.05f;
    public bool mobileControls;

    public bool Enabled
    {
        get;
        set;
    }

    /// <summary>
    /// fingerId of the touch that steers aim, or -1 when no finger is aiming.
    /// </summary>
    private int touchId;
    private Vector2 startpos;
    private bool tilt, rapid;
    private bool shooting, rapidFiring;
    private Vector3 rest;
    private float rapidTs;
    private int zoomlevel;

    // Use this for initialization
    void Start()
    {
        touchId = -1;
        tilt = GetTiltControlsStatus();
        rapid = IsRapidFireUnlocked();
        zoomlevel = 0;
        Enabled = true;
        shooting = false;
        zoom.enabled = false;
        foreach (GUITexture t in fillers)
        {
            t.enabled = false;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (Enabled)
        {
            // Keeps the local step equal to the gun's whenever they differ; if the gun is back at
            // 0, the scope fillers are hidden too.
            if (zoomlevel != gun.GetZoomLevel())
            {
                // if states diverged due to some reason
                zoomlevel = gun.GetZoomLevel();
                if (zoomlevel == 0)
                {
                    foreach (GUITexture t in fillers)
                    {
                        t.enabled = false;
                    }
                }
            }
            if (mobileControls)
            {

                foreach (Touch touch in Input.touches)
                {
                    Vector3 pt = new Vector3(touch.position.x, touch.position.y, 0);
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            if (shoot.HitTest(pt))
                            {
                                // The first tap on the shoot button while unzoomed only raises the
                                // scope and shows the overlays; shooting starts from the next tap.
                                if (zoomlevel == 0)
                                {
                                    zoomlevel = 1;
                                    zoom.enabled = true;
                                    foreach (GUITexture t in fillers)
                                    {
                                        t.enabled = true;
                                    }
                                    gun.Zoom();
                                }
                                else
                                {
                                    // Arms a shot; the shot itself fires on release, and rapidTs
                                    // lets the release tell a tap from a hold.
                                    rapidTs = Time.time;
                                    shooting = true;
                                }
                            }
                            else if (zoom.HitTest(pt))
                            {
                                // With maxZoomLevel 3 the cycle is 1 to 2 (zoom4 icon, one
                                // ZoomAdjust step), then 2 to 3, which wraps to 0, calls Zoom and
                                // ZoomReset and hides the overlays.
                                zoomlevel++;
                                if (zoomlevel >= maxZoomLevel)
                                {
                                    zoomlevel = 0;
                                    gun.Zoom();
                                    gun.ZoomReset();
                                    zoom.enabled = false;
                                    foreach (GUITexture t in fillers)
                                    {
                                        t.enabled = false;
                                    }
                                }
                                zoom.texture = zoomlevel == maxZoomLevel - 1 ? zoom4 : zoom2;
                                if (zoomlevel > 1)
                                {
                                    gun.ZoomAdjust(1);
                                }
                            }
                            else if (reload.HitTest(pt))
                            {
                                // zoomlevel is left unchanged here; the check at the top of Update
                                // re-reads it from the gun.
                                gun.Reload();
                                gun.ZoomReset();
                                zoom.texture = zoom2;
                                zoom.enabled = false;
                                foreach (GUITexture t in fillers)
                                {
                                    t.enabled = false;
                                }
                            }
                            else
                            {
                                // Any touch outside the three buttons becomes the aiming finger,
                                // replacing an earlier one.
                                touchId = touch.fingerId;
                                startpos = touch.position;
                            }
                            break;
                        case TouchPhase.Moved:
                            if (touch.fingerId == touchId)
                            {
                                // Works like a virtual stick: aim grows with distance from the
                                // start point, e.g. 200 px right with sensitivity 0.5 and
                                // deltaTime 0.02 gives 2. The y component is then flipped.
                                Vector2 aim = (touch.position - startpos) * aimSensitivity * Time.deltaTime;
                                aim.y *= -1;
                                if (!tilt)
                                {
                                    ctl.Aim(aim);
                                }
                            }
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            // The release must land on the shoot button to fire; the touch need
                            // not be the one that armed it.
                            if (shooting && shoot.HitTest(pt))
                            {
                                shooting = false;

                                // A hold longer than rapidTimeout (0.1 s by default) starts a
                                // burst once rapid fire is unlocked; a shorter tap, or a locked
                                // rapid fire, fires one shot.
                                if (rapid && Time.time - rapidTs > rapidTimeout)
                                {
                                    StartCoroutine(_rapidFire());
                                }
                                else
                                {
                                    gun.Shoot();
                                }
                            }
                            if (touch.fingerId == touchId)
                            {
                                touchId = -1;
                                if (!tilt)
                                {
                                    ctl.Aim(Vector3.zero);
                                }
                            }
                            break;
                    }
                }

                if (tilt)
                {
                    // Pitch (aX) and roll (aZ) of the device in degrees from Input.acceleration;
                    // adding tiltRestAngle makes aX zero when the raw pitch is -tiltRestAngle, so
                    // a tilted hold is neutral.
                    float aX = Mathf.Atan2(Input.acceleration.z, -Input.acceleration.y) * Mathf.Rad2Deg + tiltRestAngle;
                    float aZ = Mathf.Atan2(Input.acceleration.x, -Input.acceleration.y) * Mathf.Rad2Deg;
                    // Each angle is clamped to plus or minus fullTiltAngle and mapped to -1..1,
                    // then scaled to 10% of the screen, so with width 1000 and fullTiltAngle 25 a
                    // roll of 25 degrees or more gives x = 100.
                    Vector2 aim = new Vector2(
                        Screen.width * (Mathf.InverseLerp(-fullTiltAngle, fullTiltAngle, aZ) * 2 - 1) * 0.1f,
                        -Screen.height * (Mathf.InverseLerp(-fullTiltAngle, fullTiltAngle, aX) * 2 - 1) * 0.1f
                        );
                    // Values inside the dead zone are dropped and larger ones are shrunk by it, so
                    // output starts at 0 without a jump: with width 1000, 100 becomes 50 and 40
                    // becomes 0.
                    if (Mathf.Abs(aim.x) < tiltDeadZone * Screen.width)
                    {
                        aim.x = 0;
                    }
                    else if (aim.x > 0)
                    {
                        aim.x -= tiltDeadZone * Screen.width;
                    }
                    else
                    {
                        aim.x += tiltDeadZone * Screen.width;
                    }

                    if (Mathf.Abs(aim.y) < tiltDeadZone * Screen.height)
                    {
                        aim.y = 0;
                    }
                    else if (aim.y > 0)
                    {
                        aim.y -= tiltDeadZone * Screen.height;
                    }
                    else
                    {
                        aim.y += tiltDeadZone * Screen.height;
                    }

                    ctl.Aim(aim);

                }
            }
            else
            {
                // Desktop: left click shoots, LeftControl starts a burst even when rapid fire is
                // locked, right click cycles zoom, and mouse movement aims only in frames with
                // none of these.
                if (Input.GetMouseButtonDown(0))
                {
                    gun.Shoot();
                }
                else if (Input.GetKeyDown(KeyCode.LeftControl))
                {
                    StartCoroutine(_rapidFire());
                }
                else if (Input.GetMouseButtonDown(1))
                {
                    zoomlevel++;
                    if (zoomlevel >= maxZoomLevel)
                    {
                        zoomlevel = 0;
                        gun.Zoom();
                        gun.ZoomReset();
                    }
                    // Right click goes from 0 to 1 through Zoom, then uses ZoomAdjust(1) for each
                    // later step, and wraps to 0 at maxZoomLevel.
                    if (zoomlevel == 1)
                    {
                        gun.Zoom();
                    }
                    else if (zoomlevel > 1)
                    {
                        gun.ZoomAdjust(1);
                    }
                }
                else
                {
                    ctl.Aim(new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")));
                }
            }
        }
    }

    /// <summary>
    /// Fires ten shots 0.2 s apart with action camera preset 1 and SemiAuto set, then restores
    /// SemiAuto and preset 0, reloads and hides the scope overlays. WaitForSeconds uses scaled
    /// time, so a pause with timeScale 0 holds the burst, and the burst keeps running after Enabled
    /// is cleared.
    /// </summary>
    IEnumerator _rapidFire()
    {
        // A press during a running burst is ignored, so bursts never overlap.
        if (rapidFiring)
        {
            yield break;
        }
        rapidFiring = true;
        actionCam.PresetIndex = 1;
        gun.CurrentGun.SemiAuto = true;
        for (int i = 0; i < 10; ++i)
        {
            gun.Shoot();
            yield return new WaitForSeconds(0.2f);
        }
        gun.CurrentGun.SemiAuto = false;
        gun.Reload();
        foreach (GUITexture t in fillers)
        {
            t.enabled = false;
        }
        actionCam.PresetIndex = 0;
        rapidFiring = false;
    }
}
