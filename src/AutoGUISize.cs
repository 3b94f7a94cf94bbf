/*
 * Rescales the attached GUITexture's inset and the GUIText's offset and font size once, in Awake,
 * by the screen size divided by 1024 by 768.
 */
using UnityEngine;

[RequireComponent(typeof(GUIElement))]
public class AutoGUISize : MonoBehaviour
{
	public bool preserveAspect = true;

	void Awake()
	{
		// Heights always scale by ys, and with preserveAspect the x values and widths use ys too;
		// for example, on a 2048x768 screen ys is 1 and xs is 2.
		float ys = Screen.height / 768.0f;
		float xs = Screen.width/1024.0f;

		if(guiTexture != null)
		{
			guiTexture.pixelInset = new Rect(Mathf.RoundToInt(guiTexture.pixelInset.x * (preserveAspect?ys:xs)), 
			                                 Mathf.RoundToInt(guiTexture.pixelInset.y * ys), 
			                                 Mathf.RoundToInt(guiTexture.pixelInset.width * (preserveAspect?ys:xs)), 
			                                 Mathf.RoundToInt(guiTexture.pixelInset.height * ys));
		}
		
		if(guiText != null)
		{
			guiText.pixelOffset = new Vector2(Mathf.RoundToInt(guiText.pixelOffset.x * (preserveAspect?ys:xs)), 
			                                  Mathf.RoundToInt(guiText.pixelOffset.y * ys));
			guiText.fontSize = Mathf.RoundToInt(guiText.fontSize * ys);
		}
	}
}
