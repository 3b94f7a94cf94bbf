/*
 * Holds an integer score, zero after Awake, and writes every assignment to the optional display
 * text.
 */
using UnityEngine;

public class GameScore : MonoBehaviour
{
    public GUIText display;
    private int s;
    
	void Awake ()
	{
        s = 0;
	}


    public int Score
    {
        get
        {
            return s;
        }
        set
        {
            s = value;
            if (display != null)
            {
                display.text = s.ToString();
            }
        }
    }
}
