using UnityEngine;

public class GUIMenu : MonoBehaviour {

    public bool initialyVisible = false;

	// Use this for initialization
	protected virtual void Start () {
        // Visible means the clip rests at its start; playing backward from 0 holds that frame,
        // while hidden plays forward from 1 to hold the end frame.
        if (initialyVisible)
        {
            animation[animation.clip.name].normalizedTime = 0;
            animation[animation.clip.name].speed = -1;
        }
        else
        {
            animation[animation.clip.name].normalizedTime = 1;
            animation[animation.clip.name].speed = 1;
        }
        animation.Play();
        visible = initialyVisible;
	}

    bool visible;

    /// <summary>
    /// <para>The visible state (read only).</para>
    /// <para>Set it by calling SetVisible ().</para>
    /// </summary>
    /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
    public bool Visible
    {
        get
        {
            return visible;
        }
    }

    /// <summary>
    /// Sets its visibility
    /// </summary>
    /// <param name="state">if set to <c>true</c> state.</param>
    public virtual void SetVisible(bool state)
    {
        // Repeated calls with the same state are ignored so the transition clip is not restarted.
        if (visible != state)
        {
            visible = state;
            if (visible == true)
            {
                // Showing plays the clip backward from its end to its start; hiding plays it
                // forward.
                animation[animation.clip.name].normalizedTime = 1;
                animation[animation.clip.name].speed = -1;
            }
            else
            {
                animation[animation.clip.name].normalizedTime = 0;
                animation[animation.clip.name].speed = 1;
            }
            animation.Play();
        }
    }
}
