/*
 * Options screen built on GUIMenu: each click while visible acts on at most one button, checked in
 * order: home, play, more games, sound, then music. Button icons come from the "sound" PlayerPrefs
 * flag and MusicController.MusicEnabled, both on by default. They are set in Start and again each
 * time the menu is shown, so they match changes made while it was hidden.
 */
using UnityEngine;

public class OptionsMenu : GUIMenu
{
    public Texture soundOn, soundOff, musicOn, musicOff;
    public GUITexture btnHome, btnMoreGames, btnPlay;
    public GUITexture btnSound, btnMusic;
    public GUIMenu returnMenu;
    public LoadingMenu loading;

    protected virtual void Start()
    {
        base.Start();

        bool sound = PlayerPrefs.GetInt("sound", 1) != 0;
        btnSound.texture = sound ? soundOn : soundOff;
        btnMusic.texture = MusicController.MusicEnabled ? musicOn : musicOff;
    }

    public virtual void SetVisible(bool state)
    {
        base.SetVisible(state);
        if (state == true)
        {
            bool sound = PlayerPrefs.GetInt("sound", 1) != 0;
            btnSound.texture = sound ? soundOn : soundOff;
            btnMusic.texture = MusicController.MusicEnabled ? musicOn : musicOff;
        }
    }

    void Update()
    {
        if (Visible && Input.GetMouseButtonDown(0))
        {
            if (btnHome.HitTest(Input.mousePosition))
            {
                SetVisible(false);
                returnMenu.SetVisible(true);
            }
            else if (btnPlay.HitTest(Input.mousePosition))
            {
                // Hides every GUI element under this menu so only the loading screen remains
                // visible while scene 1 loads.
                foreach (GUIElement e in GetComponentsInChildren<GUIElement>())
                {
                    e.enabled = false;
                }
                loading.SetVisible(true);
                Application.LoadLevel(1);
            }
            else if (btnMoreGames.HitTest(Input.mousePosition))
            {
                AdsControl.instance.ShowAd();
            }
            else if(btnSound.HitTest(Input.mousePosition))
            {
                // Only the flag is stored here; this class does not change any audio by it.
                bool sound = PlayerPrefs.GetInt("sound", 1) != 0;
                sound = !sound;
                PlayerPrefs.SetInt("sound", sound ? 1 : 0);
                PlayerPrefs.Save();
                btnSound.texture = sound ? soundOn : soundOff;
            }
            else if(btnMusic.HitTest(Input.mousePosition))
            {
                // Goes through the property, so playback stops or starts right away, not only the
                // saved flag.
                MusicController.MusicEnabled = !MusicController.MusicEnabled;
                btnMusic.texture = MusicController.MusicEnabled ? musicOn : musicOff;
            }

        }

    }
}
