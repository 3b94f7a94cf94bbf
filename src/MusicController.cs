/*
 * Keeps one persistent music player across scene loads: the first instance survives with
 * DontDestroyOnLoad, and any later copy, such as the one in a reloaded scene, destroys itself.
 * MusicEnabled stores the choice in PlayerPrefs, on by default, and starts or stops the surviving
 * player's audio.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour
{
    AudioSource a;
    static MusicController instance;

    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            a = GetComponent<AudioSource>();

            if(MusicEnabled) {
                a.Play();
            }

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static bool MusicEnabled
    {
        get
        {
            return PlayerPrefs.GetInt("music", 1) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("music", value ? 1 : 0);
            PlayerPrefs.Save();

            if (instance != null)
            {
                if (value)
                {
                    instance.a.Play();
                }
                else
                {
                    instance.a.Stop();
                }
            }
        }
    }

}
