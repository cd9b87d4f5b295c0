// Stand-in for the on-screen joystick asset: called members only. While pressed it sends OnJoystick(position)
// to its object's components each frame; the host presses it by setting isPressed and position.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public bool isPressed;
	public Vector2 position;

	void Update()
	{
		if (isPressed) SendMessage("OnJoystick", position, SendMessageOptions.DontRequireReceiver);
	}
}
