/*
 * Shows a text message by playing the component's single animation clip backwards from its end,
 * and hides it by playing the clip forwards from its start. A hide follows either a tap in taparea
 * while the message is shown or an optional delay.
 */
using System.Collections;
using UnityEngine;

public class MessagePopup : MonoBehaviour
{
    public GUIText msg;
    public GUITexture taparea;
    private bool visible;


    // Use this for initialization
    void Start()
    {
        // Starting at the clip's end and playing forwards snaps straight to the final frame, which
        // is the hidden pose.
        animation[animation.clip.name].normalizedTime = 1.0f;
        animation[animation.clip.name].speed = 1.0f;
        animation.Play();
        visible = false;
    }

    public void ShowMessage(string contents, float autohidetime = 0)
    {
        msg.text = contents;
        animation[animation.clip.name].normalizedTime = 1.0f;
        animation[animation.clip.name].speed = -1.0f;
        animation.Play();
        // A delay of 0 or less keeps the message until it is tapped.
        if (autohidetime > 0)
        {
            StartCoroutine(_autohide(autohidetime));
        }

        visible = true;
    }

    private IEnumerator _autohide(float time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }

    public void Hide()
    {
        animation[animation.clip.name].normalizedTime = 0.0f;
        animation[animation.clip.name].speed = 1.0f;
        animation.Play();
        visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(visible && Input.GetMouseButtonDown(0))
        {
            if (taparea.HitTest(Input.mousePosition))
            {
                Hide();
            }
        }
    }
}
