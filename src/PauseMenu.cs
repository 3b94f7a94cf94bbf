/*
 * Pause overlay that freezes the game by setting Time.timeScale to 0 while shown and restores the
 * previous scale when hidden. Its buttons only raise resume and home; the listener decides what
 * happens next, such as hiding the menu.
 */
using System;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public event Action resume, home;
    public GUITexture btn_resume, btn_home;
    private bool visible;
    private float savedScale;

    // Use this for initialization
    void Start()
    {
        foreach (GUIElement e in GetComponentsInChildren<GUIElement>())
        {
            e.enabled = false;
        }
        visible = false;
        savedScale = Time.timeScale;
    }

    void OnDestroy()
    {
        // Loading a scene from the paused menu destroys it, and this reset keeps the next scene
        // from starting frozen.
        Time.timeScale = 1;
    }
    public void SetVisible(bool state)
    {
        // Repeated calls with the same state do nothing, so a second show cannot save 0 as the
        // scale to restore.
        if (state != visible)
        {
            foreach (GUIElement e in GetComponentsInChildren<GUIElement>())
            {
                e.enabled = state;
            }
            visible = state;
            if (state)
            {
                savedScale = Time.timeScale;
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = savedScale;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (visible && Input.GetMouseButtonDown(0))
        {
            if (btn_resume.HitTest(Input.mousePosition))
            {
                if (resume != null)
                {
                    resume();
                }
            }
            else if (btn_home.HitTest(Input.mousePosition))
            {
                if (home != null)
                {
                    home();
                }
            }

        }
    }
}
