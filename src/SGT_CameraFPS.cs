/*
 * Shows an FPS counter in the top right corner, in edit mode as well. Update counts frames and,
 * once at least one second has built up, stores their average rate and starts over. OnGUI keeps
 * two bold size-20 styles, one white and one black, that differ only in colour. It draws the label
 * four times in black, each one pixel off centre, and then once in white on top, which gives the
 * text a dark outline.
 */
using UnityEngine;

[AddComponentMenu("Space Graphics Toolkit/Example/Camera FPS")]
[ExecuteInEditMode]
public class SGT_CameraFPS : SGT_MonoBehaviour
{
	[SerializeField] private GUIStyle whiteStyle;
	[SerializeField] private GUIStyle blackStyle;
	[SerializeField] private Font font;
	
	private float counter;
	private int frames;
	private float fps;

	public Font Font
	{
		set
		{
			font = value;
		}
		
		get
		{
			return font;
		}
	}
	
	public void OnGUI()
	{
		// Init white style?
		if (whiteStyle == null)
		{
			whiteStyle = new GUIStyle();
		}
		
		// The styles are checked on every call, so a font set through Font shows from the next
		// OnGUI on.
		if (whiteStyle.font != font)
		{
			whiteStyle.font = font;
		}
		
		if (whiteStyle.fontSize != 20)
		{
			whiteStyle.fontSize = 20;
		}
		
		if (whiteStyle.fontStyle != FontStyle.Bold)
		{
			whiteStyle.fontStyle = FontStyle.Bold;
		}
		
		if (whiteStyle.alignment != TextAnchor.UpperRight)
		{
			whiteStyle.alignment = TextAnchor.UpperRight;
		}
		
		if (whiteStyle.normal == null)
		{
			whiteStyle.normal = new GUIStyleState();
		}
		
		if (whiteStyle.normal.textColor != Color.white)
		{
			whiteStyle.normal.textColor = Color.white;
		}

		// Init black style?
		if (blackStyle == null)
		{
			blackStyle = new GUIStyle();
		}
		
		if (blackStyle.font != font)
		{
			blackStyle.font = font;
		}
		
		if (blackStyle.fontSize != 20)
		{
			blackStyle.fontSize = 20;
		}
		
		if (blackStyle.fontStyle != FontStyle.Bold)
		{
			blackStyle.fontStyle = FontStyle.Bold;
		}
		
		if (blackStyle.alignment != TextAnchor.UpperRight)
		{
			blackStyle.alignment = TextAnchor.UpperRight;
		}
		
		if (blackStyle.normal == null)
		{
			blackStyle.normal = new GUIStyleState();
		}
		
		if (blackStyle.normal.textColor != Color.black)
		{
			blackStyle.normal.textColor = Color.black;
		}
		
		float screenW = Screen.width;
		float screenH = Screen.height;
		
		// A box 2.5% in from the top left corner and 95% of the screen wide. With right alignment
		// the text sits near the top right corner.
		Rect rect = new Rect(screenW * 0.025f, screenH * 0.025f, screenW * 0.95f, 30.0f);
		
		string label = "FPS: " + fps.ToString("0.0");
		
		// The offsets go x+1, x−1, then (x, y+1) and (x, y−1), and the last step brings the white
		// label back to the original position.
		rect.x++; GUI.Label(rect, label, blackStyle);
		rect.x-=2; GUI.Label(rect, label, blackStyle);
		rect.x++; rect.y++; GUI.Label(rect, label, blackStyle);
		rect.y-=2; GUI.Label(rect, label, blackStyle);
		rect.y++; GUI.Label(rect, label, whiteStyle);
	}

	public void Update()
	{
		counter += Time.deltaTime; frames++;
		
		// For example, 59 frames over 1.01 seconds gives about 58.4.
		if (counter >= 1.0f)
		{
			fps = frames / counter; counter = 0; frames = 0;
		}
	}
}
