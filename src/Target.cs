using UnityEngine;

/// <summary>
/// The name label of a player, zombie or titan. While the view ray is on the object
/// (flexi_camera_ray's TargetMessage) the label shows TargetName, and SelectCounter counts down the
/// frames it stays shown after that. no_focus/set_focus take the object out of and back into
/// targeting (a titan while it is ridden).
/// </summary>
public class Target : MonoBehaviour
{
	public string TargetName = string.Empty;
	public int SelectCounter;
	public int show_frames = 60;
	// The text the label shows now.
	public string label_text = string.Empty;

	bool is_focus = true;

	public void OnTargetMessage(TargetMessage message)
	{
		if (is_focus)
		{
			SelectCounter = show_frames;
			Redraw(-1);
		}
	}

	void Update()
	{
		if (SelectCounter > 0)
		{
			SelectCounter--;
			if (SelectCounter == 0)
			{
				Redraw(-1);
			}
		}
	}

	public void set_focus()
	{
		is_focus = true;
	}

	public void no_focus()
	{
		is_focus = false;
	}

	// Redraws the label.
	public void Redraw(int p_counter)
	{
		label_text = (is_focus && SelectCounter > 0) ? TargetName : string.Empty;
	}
}
