/*
 * Shows or hides a loading message, which starts hidden.
 */
using UnityEngine;
public class LoadingMenu : MonoBehaviour {
    public GUIText msg;
	// Use this for initialization
	void Start () {
        msg.enabled = false;
	}
    public void SetVisible(bool state)
    {
        msg.enabled = state;
    }
}
