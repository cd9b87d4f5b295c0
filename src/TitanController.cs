using UnityEngine;

/// <summary>
/// A titan the player can ride. Type 1 is an armour: the rider fights with the titan's own weapon
/// slots, whose counts are kept on the titan between rides. Type 2 is a car: the rider sits on it
/// and it takes the movement keys while enable_user_input is on. hp starts at 200.
/// </summary>
public class TitanController : MonoBehaviour
{
	// The weapon slots (ids and counts) of the titan being ridden; the game controller swaps them
	// with the player's slots.
	public static int[] current_weapon_slots = new int[8];
	public static int[] current_weapon_slots_num = new int[8];

	public float hp = 200f;
	public int titan_type = 1;
	public int[] weapon_slots = new int[8];
	public int[] weapon_slots_num = new int[8];
	public float speed = 10f;
	public float turn_speed = 90f;

	bool is_user_input;

	// Makes this titan's slots the current ones: the arrays are shared, so what the rider spends
	// stays on this titan.
	public void refresh_current_weapons()
	{
		current_weapon_slots = weapon_slots;
		current_weapon_slots_num = weapon_slots_num;
	}

	public void enable_user_input()
	{
		is_user_input = true;
	}

	public void disable_user_input()
	{
		is_user_input = false;
	}

	void Update()
	{
		if (!is_user_input)
		{
			return;
		}
		float move = (cInput.GetKey("Forward") ? 1f : 0f) - (cInput.GetKey("Back") ? 1f : 0f);
		float turn = (cInput.GetKey("Right") ? 1f : 0f) - (cInput.GetKey("Left") ? 1f : 0f);
		transform.Rotate(0f, turn * turn_speed * Time.deltaTime, 0f);
		transform.position += transform.forward * (move * speed * Time.deltaTime);
	}
}
