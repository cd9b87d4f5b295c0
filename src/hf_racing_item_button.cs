using System;
using UnityEngine;

[System.Serializable]
public class hf_racing_item_button : MonoBehaviour
{
	[System.NonSerialized]
	public static hf_racing_item_button SP;
	public GameObject item_sprite_obj;
	private UISprite item_sprite_comp;
	public int current_racing_item = -1;
	
	public virtual void Awake()
	{
		// Each Awake overwrites SP, so the last instance to wake is the one that other code
		// reaches.
		SP = ((hf_racing_item_button)(gameObject.GetComponent(typeof(hf_racing_item_button))));
		item_sprite_comp = ((UISprite)(item_sprite_obj.GetComponent(typeof(UISprite))));
		current_racing_item = -1;
	}
	
	public virtual void Start()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.I))
		{
			use_racing_item();
		}
	}
	
	public virtual void set_item_sprite(int p_item)
	{
		// A new item is ignored while one is still held.
		if (current_racing_item != -1)
		{
			return;
		}
		current_racing_item = p_item;
		gameObject.SetActive(true);
		// Any other id is still stored and shown, but the sprite is left unchanged.
		if (p_item == 0)
		{
			item_sprite_comp.spriteName = "item_000";
		}
		else if (p_item == 1)
		{
			item_sprite_comp.spriteName = "item_001";
		}
		else if (p_item == 2)
		{
			item_sprite_comp.spriteName = "item_002";
		}
		else if (p_item == 3)
		{
			item_sprite_comp.spriteName = "item_003";
		}
		else if (p_item == 4)
		{
			item_sprite_comp.spriteName = "item_004";
		}
	}
	
	public virtual void use_racing_item()
	{
		if (current_racing_item == -1)
		{
			return;
		}
		Debug.Log("Use Racing Item");
		if (current_racing_item == 0)
		{
			// DontRequireReceiver lets a message go unanswered without an error.
			flexi_mine_controller.player_obj.SendMessage("ButtonReload", SendMessageOptions.DontRequireReceiver);
		}
		else if (current_racing_item == 1)
		{
			flexi_mine_controller.player_obj.SendMessage("play_item_sound", SendMessageOptions.DontRequireReceiver);
			// Item 1 plays a sound and grants 10 coins; item 2 cures 100.
			flexi_mine_controller.static_go.SendMessage("get_item_coin", 10, SendMessageOptions.DontRequireReceiver);
		}
		else if (current_racing_item == 2)
		{
			flexi_mine_controller.player_obj.SendMessage("play_item_sound", SendMessageOptions.DontRequireReceiver);
			flexi_mine_controller.player_obj.SendMessage("Cure", 100, SendMessageOptions.DontRequireReceiver);
		}
		else if (current_racing_item == 3)
		{
			flexi_mine_controller.player_obj.SendMessage("boost_speed", SendMessageOptions.DontRequireReceiver);
		}
		else if (current_racing_item == 4)
		{
			flexi_mine_controller.static_go.SendMessage("send_mine", SendMessageOptions.DontRequireReceiver);
		}
		// The slot is cleared even for ids that match no branch.
		current_racing_item = -1;
		gameObject.SetActive(false);
	}
	
	public virtual void Main()
	{
	}
}
