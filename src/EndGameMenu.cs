/*
 * Runs the end-of-level menu. While the menu is Visible, Update hit-tests the buttons on each
 * click and then raises retry or home, shows an ad, runs the video unlock, or switches to the
 * options menu. SetScore keeps a best score per level in PlayerPrefs. When that score improves and
 * the player is signed in, it reports it to a leaderboard, and in every case it writes the score
 * and missed counts into the labels.
 */
using System;
using UnityEngine;

public class EndGameMenu : GUIMenu {
    public GUITexture btnRetry;
    public GUITexture btnHome;
    public GUIText score;
    public GUIText missed;
    public GUITexture btnOptions;
    public GUITexture btnMoregames;
    public GUITexture btnUpgrade;
    /// <summary>
    /// The PlayerPrefs key comes from the loaded scene index, so scene 2 gives "lvl2".
    /// </summary>
    const string scorekeyfmt = "lvl{0}";

    public event Action home;

    public event Action retry;

    public string boardId;
    public MessagePopup popup;

	// Use this for initialization
	protected virtual void Start () {
        base.Start();
	}
	
	// Update is called once per frame
	void Update () {
        // Because of the else-if chain, a click acts only on the first button in this order that
        // lies under the pointer.
        if (Visible && Input.GetMouseButtonDown(0))
        {
            if (btnRetry.HitTest(Input.mousePosition))
            {
                if (retry != null)
                {
                    retry();
                }
            }
            else if (btnHome.HitTest(Input.mousePosition))
            {
                if (home != null)
                {
                    home();
                }
            }
            else if (btnMoregames.HitTest(Input.mousePosition))
            {
                AdsControl.Instance.ShowAd();
            }
            else if (btnUpgrade.HitTest(Input.mousePosition))
            {
                if (!MobileControls.IsRapidFireUnlocked())
                {
                    popup.ShowMessage("Please wait...");
                    // The popup stays up while the video coroutine runs. The callback unlocks
                    // rapid fire if the video succeeded or ads are unavailable, and it hides the
                    // popup either way.
                    StartCoroutine(AdsControl.Instance.ShowHeyzapVideo((result)=>
                    {
                        if (result || AdsControl.Instance.adsStatus == AdsControl.AdsStatus.UNAVAILABLE)
                        {
                            MobileControls.UnlockRapidFire();
                            btnUpgrade.enabled = false;
                        }
                        popup.Hide();
                    }));
                }
            }
            else if (btnOptions.HitTest(Input.mousePosition))
            {
                SetVisible(false);
                options.SetVisible(true);
            }
        }
	}

    public override void SetVisible(bool state)
    {
        base.SetVisible(state);
        if (state)
        {
            // Each time the menu opens, the upgrade button is disabled if rapid fire is already
            // unlocked.
            btnUpgrade.enabled = !MobileControls.IsRapidFireUnlocked();
        }
    }

    public void SetScore(int s, int m)
    {
        int savedScore = PlayerPrefs.GetInt(string.Format(scorekeyfmt, Application.loadedLevel), 0);
        // Only a score above the stored best is saved and reported; an equal or lower score
        // changes only the labels.
        if (s > savedScore)
        {
            savedScore = s;
            PlayerPrefs.SetInt(string.Format(scorekeyfmt, Application.loadedLevel), savedScore);
            PlayerPrefs.Save();
            if (Social.localUser.authenticated)
            {
                
                if (!AdsControl.instance.PaidVersion)
                {
                    boardId = "com.pelsario.BirdHunterFree.highscore";
                }
                else
                {
                    boardId = "com.pelsario.BirdHunterPaid.highscore";
                }
                Social.ReportScore(savedScore, boardId, (bool success) =>
                {
                    Debug.Log("highscore " + (success ? "reported" : "not reported"));
                });
            }
        }

        score.text = s + "";
        missed.text = m + "";
    }

    public OptionsMenu options;
}
