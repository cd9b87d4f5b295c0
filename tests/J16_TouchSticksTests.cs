/*
 * Drives the on-screen sticks by writing Joystick position and pressed state through console
 * commands. The left stick walks the player, and a small push leaves it standing. The right stick
 * sets the camera yaw from the stick angle, in free or eight-direction mode, and fires the gun in
 * hand. The punch fires when the stick is released rather than while it is held.
 */
using UnityEngine;
using Xunit;

public class J16_TouchSticksTests
{
	static void Stick(string stick, string position, bool pressed)
	{
		// The position is written before the pressed flag on the named stick.
		J15_FirstPersonPlayerTests.Run("set " + stick + " Joystick.position " + position, "set " + stick + " Joystick.isPressed " + pressed);
	}

	static int Ammo(string gun) { return J15_FirstPersonPlayerTests.Get<vp_FPSShooter>(gun).AmmoCount; }

	[Fact]
	public void Left_stick_moves_right_stick_turns_and_fires()
	{
		J15_FirstPersonPlayerTests.Game();
		vp_FPSCamera cam = J15_FirstPersonPlayerTests.Get<vp_FPSCamera>("FPSCamera");
		Transform body = GameObject.Find("FPSPlayer").transform;
		Vector3 start = body.position;
		Stick("move_stick", "0.3,0.2", true);
		Player.Frames(20);
		// A push of 0.3, 0.2 does not move the player.
		Assert.Equal(start, body.position);
		Stick("move_stick", "0,0.5", true);
		Player.Frames(20);
		Stick("move_stick", "0,0", false);
		// A push of 0.5 straight up moves the player more than half a unit along z in 20 frames.
		Assert.True(body.position.z > start.z + 0.5f);

		// Free: the stick's angle less 90; eight directions: snapped to 45 degrees, less 100.
		J15_FirstPersonPlayerTests.Run("key Alpha1", "frames 60");
		Stick("turn_stick", "0.5,0.45", true);
		Player.Frames(2);
		// The free yaw is the stick angle less 90. While the stick is held, the handgun also
		// fires.
		Assert.Equal(Mathf.Atan2(0.5f, 0.45f) * Mathf.Rad2Deg - 90f, cam.m_Yaw, 3);
		Assert.True(Ammo("2_handgun") < 12);
		J15_FirstPersonPlayerTests.Run("call turn_stick FlexiJoystickController.toggle_joy_direction");
		Player.Frames(1);
		// In eight-direction mode, atan2(0.5, 0.45) is about 48 degrees, which snaps to 45, and 45
		// - 100 gives -55.
		Assert.Equal(-55f, cam.m_Yaw);
		Stick("turn_stick", "0,0", false);

		// The punch fires once the stick is let go, not while it is held.
		J15_FirstPersonPlayerTests.Run("key Alpha2", "frames 60");
		int before = Ammo("1_punch");
		Stick("turn_stick", "0,0.5", true);
		Player.Frames(30);
		// Held for 30 frames the punch keeps its count. Letting go spends one.
		Assert.Equal(before, Ammo("1_punch"));
		Stick("turn_stick", "0,0.5", false);
		Player.Frames(2);
		Assert.Equal(before - 1, Ammo("1_punch"));
	}
}
