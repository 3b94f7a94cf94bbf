/*
 * Runs the title menu. Start shows an ad in the free version and sets the tilt and rapid-fire
 * button textures from MobileControls. SetVisible refreshes those textures whenever the menu is
 * shown again. While the menu is Visible, Update checks the buttons on each click, and the first
 * hit wins among play, ads, options, the tilt/touch toggle, leaderboards and the video unlock.
 */
using UnityEngine;

public class MainMenu : GUIMenu
{
	public GUITexture btnPlay;
	public GUITexture btnMoreGames;
	public GUITexture btnOptions;
	public GUITexture btnTilt;
    public Texture tiltOn;
    public Texture touchOn;
	public GUITexture btnLeaderboards;
    public GUITexture btnAutoUnlock;
    public Texture autounlocked;
    public Texture autolocked;

    public MessagePopup popup;

    public OptionsMenu options;

    public LoadingMenu loading;

	// Use this for initialization
	protected virtual void Start()
	{
		base.Start();
		if(!AdsControl.Instance.PaidVersion)
		{
			AdsControl.Instance.ShowAd();
		}
        bool tiltControlsEnabled = MobileControls.GetTiltControlsStatus();
        btnTilt.texture = tiltControlsEnabled ? tiltOn : touchOn;

        bool autoUnlockEnabled = MobileControls.IsRapidFireUnlocked();
        btnAutoUnlock.texture = autoUnlockEnabled ? autounlocked : autolocked;
	}

    public override void SetVisible(bool state)
    {
        base.SetVisible(state);
        // The textures are read again on showing because the end-game menu can unlock rapid fire
        // while this menu is hidden.
        if (state)
        {
            bool tiltControlsEnabled = MobileControls.GetTiltControlsStatus();
            btnTilt.texture = tiltControlsEnabled ? tiltOn : touchOn;
            bool autoUnlockEnabled = MobileControls.IsRapidFireUnlocked();
            btnAutoUnlock.texture = autoUnlockEnabled ? autounlocked : autolocked;
        }
    }

	// Update is called once per frame
	void Update()
	{
		if(Visible)
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(btnPlay.HitTest(Input.mousePosition))
				{
					// Disabling every child GUI element clears the menu from view while the
					// loading text shows and scene index 1 loads.
					foreach(var g in GetComponentsInChildren<GUIElement>())
					{
                        g.enabled = false;
					}
                    loading.SetVisible(true);
					Application.LoadLevel(1);
				}
				else if(btnMoreGames.HitTest(Input.mousePosition))
				{
					AdsControl.instance.ShowAd();
				}
				else if(btnOptions.HitTest(Input.mousePosition))
				{
					SetVisible(false);
					options.SetVisible(true);
				}
                else if(btnTilt.HitTest(Input.mousePosition))
				{
                    // Flips the stored control setting and swaps the texture to match, so tilt on
                    // becomes touch with the touchOn texture.
                    bool tiltControlsEnabled = MobileControls.GetTiltControlsStatus();
                    tiltControlsEnabled = !tiltControlsEnabled;
                    MobileControls.SetTiltControls(tiltControlsEnabled);
                    btnTilt.texture = tiltControlsEnabled ? tiltOn : touchOn;
				}
                else if (btnLeaderboards.HitTest(Input.mousePosition))
				{
					// Without a signed-in local user, the click does nothing.
					if (Social.localUser.authenticated)
					{
						Social.ShowLeaderboardUI();
					}
				}
                else if (btnAutoUnlock.HitTest(Input.mousePosition))
                {
                    if (!MobileControls.IsRapidFireUnlocked())
                    {
                        popup.ShowMessage("Please wait...");
                        // This follows the same unlock flow as the end-game menu, but here the
                        // button stays enabled and switches to the unlocked texture.
                        StartCoroutine(AdsControl.Instance.ShowHeyzapVideo((result) =>
                        {
                            if (result || AdsControl.Instance.adsStatus == AdsControl.AdsStatus.UNAVAILABLE)
                            {
                                MobileControls.UnlockRapidFire();
                                btnAutoUnlock.texture = autounlocked;
                            }
                            popup.Hide();
                        }));
                    }
                }
			}
		}
	}
}
