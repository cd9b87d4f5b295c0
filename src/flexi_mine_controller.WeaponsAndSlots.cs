/*
 * Handles the player's key shortcuts and the inventory: an eight-slot weapon bar plus a two-page
 * grid of 32 item slots. Both are drawn as a block mesh in gui_chunk and as clickable buttons with
 * count labels. Weapon selection goes through set_current_weapon, which reads the block id from
 * gui_chunk.blocks[110 + cursor], moves the bar cursor and sends SetWeapon, setWeaponSkin and
 * SetWeaponMesh to the player and hand objects. goto_edit_mode toggles the menu state held in
 * FmStatSharp.is_item_slots_disp. While the menu is open, on_slot_button swaps slot contents with
 * a two-click select, then redraws the mesh, re-equips and refreshes the labels; init_gui_slots
 * must run first, since it builds gui_chunk, the buttons and the label array the other methods
 * index.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class flexi_mine_controller : MonoBehaviour
{
	/// <summary>
	/// Polls keys once per call and returns at once while FmStatSharp.is_player_no_move is set.
	/// Because this is a coroutine, the M branch yields two frames, so every key checked below it
	/// is read in a later frame than the M press, and a key pressed in the same frame as M is not
	/// seen there.
	/// </summary>
	public virtual System.Collections.IEnumerator manage_key_inputs()
	{
		if (FmStatSharp.is_player_no_move)
			yield break;
		// Y saves and L toggles the block mode, but only in edit mode.
		if (FmStatSharp.is_edit_mode && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Y))
			save_file();
		if (FmStatSharp.is_edit_mode && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.L))
			toggle_block_mode();
		// F flips is_fly and tells the camera component to match through set_fall, so the two
		// flags change together and stay in step.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F))
			if (!player_cont_comp.is_fly)
			{
				player_cont_comp.is_fly = true;
				player_camera_comp.set_fall(true);
			}
			else
			{
				player_cont_comp.is_fly = false;
				player_camera_comp.set_fall(false);
			}
		// K loads a fixed plan file into a preview cube at (10, 10, 10); the returned object is
		// not kept.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.K))
			load_plan_to_chunk(
				i_prefabMultiPreviewObjCube,
				"_dbn_house1.plan",
				new UnityEngine.Vector3(10f, 10f, 10f)
			);
		// Hides the UI, hand, map and joystick cameras, waits a frame, starts TakeScreenShot,
		// waits one more frame, then re-enables them. The file name gets the local time appended
		// as month-day-year then hour-minute-second on a 12-hour clock.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.M))
		{
			ui_camera.camera.enabled = false;
			hand_camera.camera.enabled = false;
			map_camera.camera.enabled = false;
			FmStatSharp.is_item_slots_disp = true;
			joystick_ui_camera_obj.camera.enabled = false;
			yield return null;
			StartCoroutine_Auto(
				TakeScreenShot(
					"screenShot"
						+ System.DateTime.Now.ToString("-MM-dd-yyyy--hh-mm-ss")
				)
			);
			yield return null;
			ui_camera.camera.enabled = true;
			hand_camera.camera.enabled = true;
			map_camera.camera.enabled = true;
			FmStatSharp.is_item_slots_disp = false;
			joystick_ui_camera_obj.camera.enabled = true;
		}
		// NextSlot and PreviousSlot step through cursor indices 1 to 8 and wrap: NextSlot from 8
		// goes to 1, PreviousSlot from 1 goes to 8.
		if (cInput.GetKeyDown("NextSlot"))
			if (current_cursor_index == 8)
				set_current_weapon(1);
			else
				set_current_weapon(current_cursor_index + 1);
		else if (cInput.GetKeyDown("PreviousSlot"))
			if (current_cursor_index == 1)
				set_current_weapon(8);
			else
				set_current_weapon(current_cursor_index - 1);
		// Pause opens or closes the menu through goto_edit_mode, except on a dedicated instance.
		if (cInput.GetKeyDown("Pause") && !FmStatSharp.is_dedicated)
			goto_edit_mode();
		// Number keys 1 to 8 pick a weapon slot directly; cursor indices are 1-based.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha1))
			set_current_weapon(1);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha2))
			set_current_weapon(2);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha3))
			set_current_weapon(3);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha4))
			set_current_weapon(4);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha5))
			set_current_weapon(5);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha6))
			set_current_weapon(6);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha7))
			set_current_weapon(7);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha8))
			set_current_weapon(8);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.O))
			toggle_score_board();
	}

	/// <summary>
	/// Same camera-hiding sequence as the M key, with a caller-supplied file name. It must be
	/// started as a coroutine for the frame waits to take place.
	/// </summary>
	public virtual System.Collections.IEnumerator gui_hide_and_screenshot(string name)
	{
		ui_camera.camera.enabled = false;
		hand_camera.camera.enabled = false;
		map_camera.camera.enabled = false;
		FmStatSharp.is_item_slots_disp = true;
		joystick_ui_camera_obj.camera.enabled = false;
		yield return null;
		StartCoroutine_Auto(TakeScreenShot(name));
		yield return null;
		ui_camera.camera.enabled = true;
		hand_camera.camera.enabled = true;
		map_camera.camera.enabled = true;
		FmStatSharp.is_item_slots_disp = false;
		joystick_ui_camera_obj.camera.enabled = true;
	}

	/// <summary>
	/// Draws the line locally, then, when a network peer exists, asks all other peers to draw it
	/// through rpc_dbl. Only p_pos[0] and p_pos[1] are used, so the array needs at least two
	/// points.
	/// </summary>
	public virtual void draw_bullet_line(UnityEngine.Vector3[] p_pos)
	{
		draw_bullet_line2(p_pos);
		if (UnityEngine.Network.peerType != UnityEngine.NetworkPeerType.Disconnected)
			networkView.RPC(
				"rpc_dbl",
				UnityEngine.RPCMode.Others,
				new object[] { p_pos[0], p_pos[1] }
			);
	}

	/// <summary>
	/// Spawns a bullet-line prefab and sets its first two LineRenderer points; the spawned object
	/// is not tracked here.
	/// </summary>
	public virtual void draw_bullet_line2(UnityEngine.Vector3[] p_pos)
	{
		UnityEngine.GameObject lineObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
			SP.i_prefabBulletLine
		);
		UnityEngine.LineRenderer lineRenderer = (UnityEngine.LineRenderer)lineObj.GetComponent(
			typeof(UnityEngine.LineRenderer)
		);
		lineRenderer.SetPosition(0, p_pos[0]);
		lineRenderer.SetPosition(1, p_pos[1]);
	}

	/// <summary>
	/// RPC receiver for draw_bullet_line. It builds the same line from start and end positions
	/// passed as separate arguments and does not forward it again.
	/// </summary>
	[UnityEngine.RPC]
	public virtual void rpc_dbl(UnityEngine.Vector3 s_pos, UnityEngine.Vector3 e_pos)
	{
		UnityEngine.GameObject lineObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
			SP.i_prefabBulletLine
		);
		UnityEngine.LineRenderer lineRenderer = (UnityEngine.LineRenderer)lineObj.GetComponent(
			typeof(UnityEngine.LineRenderer)
		);
		lineRenderer.SetPosition(0, s_pos);
		lineRenderer.SetPosition(1, e_pos);
	}

	/// <summary>
	/// Toggles the pause menu, using is_item_slots_disp as the current state. Closing restores the
	/// fire, jump and titan buttons, hides the menu and item buttons, sends pause_off_player and
	/// sets timeScale back to 1; opening does the reverse. The sniper zoom button follows the rule
	/// in set_current_weapon.
	/// </summary>
	public virtual void goto_edit_mode()
	{
		if (FmStatSharp.is_item_slots_disp)
		{
			if (MobileMove.is_aim_enable || current_set_block == 111)
				sniper_zoom_button.SetActive(true);
			else
				sniper_zoom_button.SetActive(false);
			if (fire_button)
				fire_button.SetActive(true);
			if (jump_button)
				jump_button.SetActive(true);
			if (ride_titan_button)
				ride_titan_button.SetActive(true);
			hide_item_menu_gui_slots();
			inactive_slot_buttons();
			player_obj.SendMessage(
				"pause_off_player",
				UnityEngine.SendMessageOptions.DontRequireReceiver
			);
			player_camera_obj.SendMessage(
				"pause_off_player",
				UnityEngine.SendMessageOptions.DontRequireReceiver
			);
			UnityEngine.Time.timeScale = 1f;
			FmPlanManager.SP.close_plan_file_panel();
		}
		else
		{
			sniper_zoom_button.SetActive(false);
			if (fire_button)
				fire_button.SetActive(false);
			if (jump_button)
				jump_button.SetActive(false);
			if (ride_titan_button)
				ride_titan_button.SetActive(false);
			show_item_menu_gui_slots();
			active_slot_buttons();
			// In edit mode the plan manager object is activated along with the menu.
			if (FmStatSharp.is_edit_mode)
				FmPlanManager.SP.gameObject.SetActive(true);
			player_obj.SendMessage(
				"pause_player",
				UnityEngine.SendMessageOptions.DontRequireReceiver
			);
			player_camera_obj.SendMessage(
				"pause_player",
				UnityEngine.SendMessageOptions.DontRequireReceiver
			);
			// Time is frozen only when there is no network peer; in a networked session the game
			// keeps running while the menu is open.
			if (UnityEngine.Network.peerType == UnityEngine.NetworkPeerType.Disconnected)
				UnityEngine.Time.timeScale = 0f;
		}
	}

	/// <summary>
	/// Re-applies the current slot so that a changed block id, skin or ammo count in it takes
	/// effect.
	/// </summary>
	public virtual void refresh_weapon_skin() => set_current_weapon(current_cursor_index);

	/// <summary>
	/// Does nothing while the player is dead. Otherwise it zooms out, then sets current_set_block
	/// from gui_chunk.blocks[110 + index], so index 3 reads block 113. The bar cursor moves 36
	/// units per slot: index 3 places it at weapon_cursor_start_x + 72. p_cursor_index must be in 1
	/// to 8, since it also indexes weapon_slots_num[p_cursor_index - 1].
	/// </summary>
	public static void set_current_weapon(int p_cursor_index)
	{
		if (player_cont_comp.is_dead)
			return;
		player_obj.SendMessage("zoom_out", UnityEngine.SendMessageOptions.DontRequireReceiver);
		int oldCursorIndex = current_cursor_index;
		current_cursor_index = p_cursor_index;
		current_set_block = gui_chunk.blocks[110 + current_cursor_index];
		float cursorX = weapon_cursor_start_x + (current_cursor_index - 1) * 36;
		UnityEngine.Vector3 cursorPos = weapon_cursor_obj.transform.localPosition;
		cursorPos.x = cursorX;
		weapon_cursor_obj.transform.localPosition = cursorPos;
		int[] oldObjIndex = get_player_obj_index(gui_chunk.blocks[110 + oldCursorIndex]);
		int oldModelIndex = oldObjIndex[0];
		// objIndex holds [player model index, hand model index, block-weapon flag]; the model
		// index is 1-based into m_Weapons.
		int[] objIndex = get_player_obj_index(current_set_block);
		int modelIndex = objIndex[0];
		int skinIndex = objIndex[1];
		// Only block weapons get the slot texture and take their ammo from this slot's count,
		// weapon_slots_num[p_cursor_index - 1].
		if (objIndex[2] == 1)
		{
			((uv_texture)weapon_cube_obj.GetComponent(typeof(uv_texture))).set_uv(
				current_set_block
			);
			((vp_FPSShooter)
				player_camera_comp
					.m_Weapons[modelIndex - 1]
					.GetComponent(typeof(vp_FPSShooter))).weapon_ammos =
				player_class_obj.weapon_slots_num[p_cursor_index - 1];
		}
		// The model index goes to the player, the skin index to the hand object and the raw block
		// id to the player for its mesh. None of these receivers is required to exist.
		player_obj.SendMessage(
			"SetWeapon",
			modelIndex,
			UnityEngine.SendMessageOptions.DontRequireReceiver
		);
		hand_weapon_obj.SendMessage(
			"setWeaponSkin",
			skinIndex,
			UnityEngine.SendMessageOptions.DontRequireReceiver
		);
		player_obj.SendMessage(
			"SetWeaponMesh",
			current_set_block,
			UnityEngine.SendMessageOptions.DontRequireReceiver
		);
		// The zoom button is shown when aiming is enabled or the selected block is 111.
		if (MobileMove.is_aim_enable || current_set_block == 111)
			sniper_zoom_button.SetActive(true);
		else
			sniper_zoom_button.SetActive(false);
		// Outside edit mode, the block cursor is shown only while block 104 is selected.
		if (!FmStatSharp.is_edit_mode)
			if (current_set_block == 104)
				player_camera_obj.SendMessage(
					"show_block_cursor",
					UnityEngine.SendMessageOptions.DontRequireReceiver
				);
			else
				player_camera_obj.SendMessage(
					"hide_block_cursor",
					UnityEngine.SendMessageOptions.DontRequireReceiver
				);
		// Rebuilds or removes the plan preview to match the new selection.
		manage_preview_obj();
	}

	/// <summary>
	/// With block 104 selected and a non-empty plan path, replaces the preview with a freshly
	/// loaded copy of that plan attached to the cursor cube; otherwise the preview is destroyed.
	/// DestroyImmediate removes the old preview at once, before its replacement is created. The
	/// load position (10, -100, 10) is overwritten by the localPosition set after parenting.
	/// </summary>
	public static void manage_preview_obj()
	{
		if (
			current_set_block == 104
			&& FmStatManager.current_plan_file_path != string.Empty
		)
		{
			UnityEngine.Object.DestroyImmediate(preview_obj);
			preview_obj = load_plan_to_chunk(
				SP.i_prefabMultiPreviewObjCube,
				FmStatManager.current_plan_file_path,
				new UnityEngine.Vector3(10f, -100f, 10f)
			);
			// Unity keeps a child's world rotation when its parent is set. Zeroing the cursor
			// cube's rotation first makes the preview's local rotation equal its own, not offset
			// by the cursor's.
			SP.cursor_cube_obj.transform.rotation = UnityEngine.Quaternion.Euler(
				new UnityEngine.Vector3(0f, 0f, 0f)
			);
			preview_obj.transform.parent = SP.cursor_cube_obj.transform;
			// Offsets the preview by half a unit on each axis from the cursor cube's origin.
			preview_obj.transform.localPosition = new UnityEngine.Vector3(
				0.5f,
				-0.5f,
				0.5f
			);
		}
		else
			UnityEngine.Object.Destroy(preview_obj);
	}

	public static void refresh_preview_obj() => manage_preview_obj();

	/// <summary>
	/// Maps a block id to [player model index, hand model index, block-weapon flag] through
	/// GameParams.GetWeaponFromIconId. An id of 0, an empty slot, is looked up as 103. An id with
	/// no weapon entry falls back to [5, 3, 1] and is treated as a block weapon.
	/// </summary>
	public static int[] get_player_obj_index(int p_current_set_block)
	{
		if (p_current_set_block == 0)
			p_current_set_block = 103;
		ShopItem weapon = GameParams.GetWeaponFromIconId(p_current_set_block);
		return new int[3]
		{
			weapon != null
				? weapon.player_model_index
				: 5,
			weapon != null
				? weapon.hand_model_index
				: 3,
			weapon != null
				? weapon.block_weapon
				: 1
		};
	}

	/// <summary>
	/// Reads AmmoMaxCount from the shooter on the player weapon model that p_block_id maps to,
	/// using the same 1-based model index as set_current_weapon.
	/// </summary>
	public static int get_max_ammo_by_block_id(int p_block_id) =>
		((vp_FPSShooter)
		player_camera_comp
			.m_Weapons[get_player_obj_index(p_block_id)[0] - 1]
			.GetComponent(typeof(vp_FPSShooter))).AmmoMaxCount;

	/// <summary>
	/// Stores the current slot in pre_ride_weapon and switches to slot 4; set_weapon_from_cash
	/// switches back to the stored slot.
	/// </summary>
	public virtual void set_weapon_and_cash()
	{
		pre_ride_weapon = current_cursor_index;
		set_current_weapon(4);
	}

	public virtual void set_weapon_from_cash() => set_current_weapon(pre_ride_weapon);

	/// <summary>
	/// Must run before the slot methods that read gui_chunk, the buttons or the label array, since
	/// it creates all three.
	/// </summary>
	public virtual void init_gui_slots()
	{
		gui_chunk = new Chunk(8, -1, -1, -1, 0, 0);
		gui_chunk.block_obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
			i_prefabGuiMultiCube,
			new UnityEngine.Vector3(-137.65f, -162.2857f, 16.35f),
			UnityEngine.Quaternion.identity
		);
		
		// The position given to Instantiate is in world space, so after parenting to the UI panel
		// the same values are set again as local position, with a 32.6 scale.
		gui_chunk.block_obj.transform.parent = ui_main_panel_obj.transform;
		gui_chunk.block_obj.transform.localPosition = new UnityEngine.Vector3(
			-137.65f,
			-162.2857f,
			16.35f
		);
		gui_chunk.block_obj.transform.localScale = new UnityEngine.Vector3(
			32.6f,
			32.6f,
			32.6f
		);
		for (int index = 0; index < gui_chunk.lights.Length; ++index)
			if (index >= 111 || index <= 118)
				gui_chunk.lights[index] = 7;
		// load_slots runs first so the copies below read loaded slot ids.
		player_class_obj.load_slots();
		create_slot_buttons();
		// Weapon slot n - 1 goes to block 110 + n, matching the index set_current_weapon reads for
		// cursor n.
		gui_chunk.blocks[111] = player_class_obj.weapon_slots[0];
		gui_chunk.blocks[112] = player_class_obj.weapon_slots[1];
		gui_chunk.blocks[113] = player_class_obj.weapon_slots[2];
		gui_chunk.blocks[114] = player_class_obj.weapon_slots[3];
		gui_chunk.blocks[115] = player_class_obj.weapon_slots[4];
		gui_chunk.blocks[116] = player_class_obj.weapon_slots[5];
		gui_chunk.blocks[117] = player_class_obj.weapon_slots[6];
		gui_chunk.blocks[118] = player_class_obj.weapon_slots[7];
		// Labels exist by now because create_slot_buttons ran above. hide_item_menu_gui_slots
		// builds the mesh and leaves the menu closed.
		refresh_all_slot_num();
		hide_item_menu_gui_slots();
	}

	/// <summary>
	/// Builds the eight weapon buttons, with slot ids 100 to 107 in one row at start_y, and a 4 by
	/// 8 item grid with slot ids 0 to 31 in rows at start_y + 36 * (2 + row). Both use a 36-unit
	/// pitch, and every button has a count label offset by (+16, -18). Weapon labels sit at 0 to 7
	/// of slot_num_label_array and item labels at 8 + slot id. For example, row 2, column 3 is slot
	/// 19, label 27, placed at (start_x + 108, start_y + 144).
	/// </summary>
	public virtual void create_slot_buttons()
	{
		UnityEngine.GameObject slotObj = null;
		slot_button_stat slotButtonStat = null;
		UIButtonMessage uiButtonMessage = null;
		slot_num_label_array = new UnityEngine.GameObject[40];
		for (int column = 0; column < 8; ++column)
		{
			slotObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
				slot_button_prefab,
				new UnityEngine.Vector3(start_x, start_y, 0f),
				UnityEngine.Quaternion.identity
			);
			// This name marks weapon buttons, which inactive_slot_buttons leaves active; item
			// buttons are not renamed.
			slotObj.gameObject.name = "weapon_slot";
			slotButtonStat = (slot_button_stat)slotObj.GetComponent("slot_button_stat");
			slotButtonStat.slot_id = 100 + column;
			uiButtonMessage = (UIButtonMessage)slotObj.GetComponent(
				"UIButtonMessage"
			);
			uiButtonMessage.target = this.gameObject;
			slotObj.transform.parent = ui_main_panel_obj.transform;
			slotObj.transform.localPosition = new UnityEngine.Vector3(
				start_x + 36 * column,
				start_y,
				0f
			);
			slot_array.Push(slotObj);
			slotObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
				slot_num_prefab,
				new UnityEngine.Vector3(start_x, start_y, 0f),
				UnityEngine.Quaternion.identity
			);
			slotObj.transform.parent = ui_main_panel_obj.transform;
			slotObj.transform.localPosition = new UnityEngine.Vector3(
				start_x + 16 + 36 * column,
				start_y - 18,
				0f
			);
			slot_num_label_array[column] = slotObj;
		}
		for (int row = 0; row < 4; ++row)
		{
			for (int column = 0; column < 8; ++column)
			{
				slotObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
					slot_button_prefab,
					new UnityEngine.Vector3(start_x, start_y, 0f),
					UnityEngine.Quaternion.identity
				);
				slotButtonStat = (slot_button_stat)slotObj.GetComponent(
					"slot_button_stat"
				);
				// Item button ids are page-relative; the page offset is added wherever the slot
				// arrays are indexed.
				slotButtonStat.slot_id = column + row * 8;
				uiButtonMessage = (UIButtonMessage)slotObj.GetComponent(
					"UIButtonMessage"
				);
				uiButtonMessage.target = this.gameObject;
				slotObj.transform.parent = ui_main_panel_obj.transform;
				slotObj.transform.localPosition = new UnityEngine.Vector3(
					start_x + 36 * column,
					start_y + 36 * (2 + row),
					0f
				);
				slot_array.Push(slotObj);
				slotObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
					slot_num_prefab,
					new UnityEngine.Vector3(start_x, start_y, 0f),
					UnityEngine.Quaternion.identity
				);
				slotObj.transform.parent = ui_main_panel_obj.transform;
				slotObj.transform.localPosition = new UnityEngine.Vector3(
					start_x + 16 + 36 * column,
					start_y - 18 + 36 * (2 + row),
					0f
				);
				slot_num_label_array[8 + column + row * 8] = slotObj;
			}
		}
		// Item labels and item buttons start hidden, so only the weapon row shows until the menu
		// opens.
		for (int index = 8; index < 40; ++index)
			slot_num_label_array[index].SetActive(false);
		inactive_slot_buttons();
	}

	/// <summary>
	/// Hides every button in slot_array not named weapon_slot, then the 32 item labels. Elements
	/// come out of slot_array as object and are coerced to GameObject through the Boo runtime.
	/// </summary>
	public virtual void inactive_slot_buttons()
	{
		for (
			System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(
				slot_array
			);
			enumerator.MoveNext();
		)
		{
			object current = enumerator.Current;
			if (!(current is UnityEngine.GameObject))
				current = RuntimeServices.Coerce(current, typeof(UnityEngine.GameObject));
			UnityEngine.GameObject slotObj = (UnityEngine.GameObject)current;
			if (slotObj.name != "weapon_slot")
			{
				slotObj.SetActive(false);
				UnityRuntimeServices.Update(enumerator, slotObj);
			}
		}
		for (int index = 8; index < 40; ++index)
			slot_num_label_array[index].SetActive(false);
	}

	/// <summary>
	/// Shows every slot button, weapon and item alike, and the 32 item labels.
	/// </summary>
	public virtual void active_slot_buttons()
	{
		for (
			System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(
				slot_array
			);
			enumerator.MoveNext();
		)
		{
			object current = enumerator.Current;
			if (!(current is UnityEngine.GameObject))
				current = RuntimeServices.Coerce(current, typeof(UnityEngine.GameObject));
			UnityEngine.GameObject slotObj = (UnityEngine.GameObject)current;
			slotObj.SetActive(true);
			UnityRuntimeServices.Update(enumerator, slotObj);
		}
		for (int index = 8; index < 40; ++index)
			slot_num_label_array[index].SetActive(true);
	}

	/// <summary>
	/// Refreshes the eight weapon labels, ids 100 to 107, then the 32 item labels of the current
	/// page.
	/// </summary>
	public static void refresh_all_slot_num()
	{
		refresh_slot_num(100);
		refresh_slot_num(101);
		refresh_slot_num(102);
		refresh_slot_num(103);
		refresh_slot_num(104);
		refresh_slot_num(105);
		refresh_slot_num(106);
		refresh_slot_num(107);
		for (int slotId = 0; slotId < 32; ++slotId)
			refresh_slot_num(slotId);
	}

	/// <summary>
	/// Ids of 100 and up address weapon slot and label id - 100. Lower ids address item slot id +
	/// page * 32 and label id + 8, so item slot 5 on page 1 reads item_slots[37] and label 13.
	/// Returns early until create_slot_buttons has filled the label array. The label is blank in
	/// edit mode, for weapons and for empty slots (id 0); otherwise it shows the count.
	/// </summary>
	public static void refresh_slot_num(int p_slot_id)
	{
		UILabel uiLabel = null;
		if (p_slot_id >= 100)
		{
			if (
				slot_num_label_array == null
				|| slot_num_label_array[p_slot_id - 100] == null
			)
				return;
			uiLabel = (UILabel)
				slot_num_label_array[p_slot_id - 100].GetComponent("UILabel");
			if (
				FmStatSharp.is_edit_mode
				|| flexi_block_util.is_weapon(player_class_obj.weapon_slots[p_slot_id - 100])
				|| player_class_obj.weapon_slots[p_slot_id - 100] == 0
			)
				uiLabel.text = string.Empty;
			else
				uiLabel.text = player_class_obj
					.weapon_slots_num[p_slot_id - 100]
					.ToString();
		}
		else
		{
			if (
				slot_num_label_array == null
				|| slot_num_label_array[p_slot_id + 8] == null
			)
				return;
			uiLabel = (UILabel)slot_num_label_array[p_slot_id + 8].GetComponent("UILabel");
			if (
				FmStatSharp.is_edit_mode
				|| flexi_block_util.is_weapon(
					player_class_obj.item_slots[
						p_slot_id + player_class_obj.item_slot_page_index * 32
					]
				)
				|| player_class_obj.item_slots[
					p_slot_id + player_class_obj.item_slot_page_index * 32
				]
					== 0
			)
				uiLabel.text = string.Empty;
			else
				uiLabel.text = player_class_obj
					.item_slots_num[
						p_slot_id + player_class_obj.item_slot_page_index * 32
					]
					.ToString();
		}
	}

	/// <summary>
	/// Button callback with three modes. With the menu closed, a weapon button equips its slot: id
	/// 100 becomes cursor index 1 and reads gui_chunk.blocks[111], and an empty block is ignored.
	/// With the menu open, a first click stores current_selected_slot and moves the select cursor.
	/// A second click swaps block id and count between the two slots, whether weapon and weapon,
	/// weapon and item, or item and item.
	/// </summary>
	public virtual void on_slot_button(UnityEngine.GameObject button_obj)
	{
		int blockId;
		int blockCount;
		slot_button_stat slotButtonStat = (slot_button_stat)button_obj.GetComponent(
			"slot_button_stat"
		);
		if (!FmStatSharp.is_item_slots_disp)
		{
			if (gui_chunk.blocks[110 + (slotButtonStat.slot_id - 99)] == 0)
				return;
			set_current_weapon(slotButtonStat.slot_id - 99);
		}
		else if (slotButtonStat.slot_id >= 100)
			if (player_p_comp.is_riding_titan)
				UnityEngine.Debug.Log("Riding titan you cant change slots");
			else if (current_selected_slot == -1)
			{
				select_cursor_obj.transform.localPosition = new UnityEngine.Vector3(
					start_x + 36 * (slotButtonStat.slot_id - 100),
					start_y,
					40f
				);
				current_selected_slot = slotButtonStat.slot_id;
				select_cursor_obj.SetActive(true);
			}
			else
			{
				// Second click of a two-click swap. blockId/blockCount hold the clicked slot's id and count
				// so both sides can be overwritten. Clicking the same slot twice writes the values
				// back unchanged.
				blockId = player_class_obj.weapon_slots[slotButtonStat.slot_id - 100];
				blockCount = player_class_obj.weapon_slots_num[slotButtonStat.slot_id - 100];
				// The first-selected slot decides which arrays the other half of the swap uses:
				// ids of 100 and up are weapon slots, lower ids are item slots on the current
				// page.
				if (current_selected_slot >= 100)
				{
					player_class_obj.weapon_slots[slotButtonStat.slot_id - 100] =
						player_class_obj.weapon_slots[current_selected_slot - 100];
					player_class_obj.weapon_slots[current_selected_slot - 100] =
						(short)blockId;
					player_class_obj.weapon_slots_num[slotButtonStat.slot_id - 100] =
						player_class_obj.weapon_slots_num[current_selected_slot - 100];
					player_class_obj.weapon_slots_num[current_selected_slot - 100] =
						(short)blockCount;
				}
				else
				{
					player_class_obj.weapon_slots[slotButtonStat.slot_id - 100] =
						player_class_obj.item_slots[
							current_selected_slot
							+ player_class_obj.item_slot_page_index * 32
						];
					player_class_obj.item_slots[
						current_selected_slot + player_class_obj.item_slot_page_index * 32
					] = (short)blockId;
					player_class_obj.weapon_slots_num[slotButtonStat.slot_id - 100] =
						player_class_obj.item_slots_num[
							current_selected_slot
							+ player_class_obj.item_slot_page_index * 32
						];
					player_class_obj.item_slots_num[
						current_selected_slot + player_class_obj.item_slot_page_index * 32
					] = (short)blockCount;
				}
				// Redraws the menu mesh and re-equips the current index so a changed block in the
				// held slot takes effect. Then it clears the selection and refreshes the labels.
				show_item_menu_gui_slots();
				set_current_weapon(current_cursor_index);
				current_selected_slot = -1;
				select_cursor_obj.SetActive(false);
				refresh_all_slot_num();
			}
		else if (current_selected_slot == -1)
		{
			// Column is slot_id % 8 and row is slot_id / 8, as in create_slot_buttons, so slot 13
			// lands at (start_x + 180, start_y + 108).
			select_cursor_obj.transform.localPosition = new UnityEngine.Vector3(
				start_x + 36 * (slotButtonStat.slot_id % 8),
				start_y + 36 * (2 + UnityEngine.Mathf.Floor(slotButtonStat.slot_id / 8)),
				40f
			);
			current_selected_slot = slotButtonStat.slot_id;
			select_cursor_obj.SetActive(true);
		}
		else
		{
			blockId = player_class_obj.item_slots[
				slotButtonStat.slot_id + player_class_obj.item_slot_page_index * 32
			];
			blockCount = player_class_obj.item_slots_num[
				slotButtonStat.slot_id + player_class_obj.item_slot_page_index * 32
			];
			// When a weapon slot took part, the current index is re-equipped; an item-to-item swap
			// leaves the weapon bar alone.
			if (current_selected_slot >= 100)
			{
				player_class_obj.item_slots[
					slotButtonStat.slot_id + player_class_obj.item_slot_page_index * 32
				] = player_class_obj.weapon_slots[current_selected_slot - 100];
				player_class_obj.weapon_slots[current_selected_slot - 100] = (short)blockId;
				player_class_obj.item_slots_num[
					slotButtonStat.slot_id + player_class_obj.item_slot_page_index * 32
				] = player_class_obj.weapon_slots_num[current_selected_slot - 100];
				player_class_obj.weapon_slots_num[current_selected_slot - 100] = (short)blockCount;
				set_current_weapon(current_cursor_index);
			}
			else
			{
				player_class_obj.item_slots[
					slotButtonStat.slot_id + player_class_obj.item_slot_page_index * 32
				] = player_class_obj.item_slots[
					current_selected_slot + player_class_obj.item_slot_page_index * 32
				];
				player_class_obj.item_slots[
					current_selected_slot + player_class_obj.item_slot_page_index * 32
				] = (short)blockId;
				player_class_obj.item_slots_num[
					slotButtonStat.slot_id + player_class_obj.item_slot_page_index * 32
				] = player_class_obj.item_slots_num[
					current_selected_slot + player_class_obj.item_slot_page_index * 32
				];
				player_class_obj.item_slots_num[
					current_selected_slot + player_class_obj.item_slot_page_index * 32
				] = (short)blockCount;
			}
			show_item_menu_gui_slots();
			current_selected_slot = -1;
			select_cursor_obj.SetActive(false);
			refresh_all_slot_num();
		}
	}

	/// <summary>
	/// Only acts when a slot is selected. It zeroes that slot's block id and count, then redraws,
	/// re-equips and clears the selection as after a swap.
	/// </summary>
	public virtual void trash_item()
	{
		if (current_selected_slot != -1)
		{
			if (current_selected_slot >= 100)
			{
				player_class_obj.weapon_slots[current_selected_slot - 100] = 0;
				player_class_obj.weapon_slots_num[current_selected_slot - 100] = 0;
			}
			else
			{
				player_class_obj.item_slots[
					current_selected_slot + player_class_obj.item_slot_page_index * 32
				] = 0;
				player_class_obj.item_slots_num[
					current_selected_slot + player_class_obj.item_slot_page_index * 32
				] = 0;
			}
			show_item_menu_gui_slots();
			set_current_weapon(current_cursor_index);
			current_selected_slot = -1;
			select_cursor_obj.SetActive(false);
			refresh_all_slot_num();
		}
	}

	/// <summary>
	/// Works only while the menu is shown. It flips item_slot_page_index between 0 and 1 and labels
	/// the button 1/2 or 2/2.
	/// </summary>
	public virtual void next_item_page()
	{
		if (!FmStatSharp.is_item_slots_disp)
			return;
		UILabel uiLabel = (UILabel)item_page_button_obj.GetComponentInChildren(
			typeof(UILabel)
		);
		if (player_class_obj.item_slot_page_index >= 1)
		{
			player_class_obj.item_slot_page_index = 0;
			uiLabel.text = player_class_obj.item_slot_page_index + 1 + "/" + "2";
		}
		else
		{
			player_class_obj.item_slot_page_index = player_class_obj.item_slot_page_index + 1;
			uiLabel.text = player_class_obj.item_slot_page_index + 1 + "/" + "2";
		}
		refresh_slots();
	}

	/// <summary>
	/// Copies the player's eight weapon slots and counts into the cash_ arrays, then loads the
	/// titan's slots. back_to_player_weapons restores from those arrays, so the two must be called
	/// in pairs, this one first.
	/// </summary>
	public virtual void change_to_titan_weapons()
	{
		int cacheSlot = 0;
		for (; cacheSlot < 8; ++cacheSlot)
		{
			player_class_obj.cash_weapon_slots[cacheSlot] = player_class_obj.weapon_slots[cacheSlot];
			player_class_obj.cash_weapon_slots_num[cacheSlot] = player_class_obj.weapon_slots_num[
				cacheSlot
			];
		}
		int titanSlot = 0;
		for (; titanSlot < 8; ++titanSlot)
		{
			player_class_obj.weapon_slots[titanSlot] = (short)TitanController
				.current_weapon_slots[titanSlot];
			player_class_obj.weapon_slots_num[titanSlot] = (short)TitanController
				.current_weapon_slots_num[titanSlot];
		}
		refresh_slots();
	}

	/// <summary>
	/// Writes the current slots back to TitanController first, so counts changed while riding are
	/// kept for the titan. Then it restores the player's slots from the cash_ arrays.
	/// </summary>
	public virtual void back_to_player_weapons()
	{
		int titanSlot = 0;
		for (; titanSlot < 8; ++titanSlot)
		{
			TitanController.current_weapon_slots[titanSlot] = player_class_obj.weapon_slots[
				titanSlot
			];
			TitanController.current_weapon_slots_num[titanSlot] = player_class_obj.weapon_slots_num[
				titanSlot
			];
		}
		int cacheSlot = 0;
		for (; cacheSlot < 8; ++cacheSlot)
		{
			player_class_obj.weapon_slots[cacheSlot] = player_class_obj.cash_weapon_slots[
				cacheSlot
			];
			player_class_obj.weapon_slots_num[cacheSlot] = player_class_obj.cash_weapon_slots_num[
				cacheSlot
			];
		}
		refresh_slots();
	}

	/// <summary>
	/// Zeroes the item grid blocks 311 to 618, which follow the weapon row's 111 to 118 pattern
	/// with the hundreds digit rising by one per row. It then rebuilds the GUI mesh through
	/// ChunkMaker.SetField, so only the weapon row remains.
	/// </summary>
	public virtual void hide_item_menu_gui_slots()
	{
		gui_chunk.blocks[311] = 0;
		gui_chunk.blocks[312] = 0;
		gui_chunk.blocks[313] = 0;
		gui_chunk.blocks[314] = 0;
		gui_chunk.blocks[315] = 0;
		gui_chunk.blocks[316] = 0;
		gui_chunk.blocks[317] = 0;
		gui_chunk.blocks[318] = 0;
		gui_chunk.blocks[411] = 0;
		gui_chunk.blocks[412] = 0;
		gui_chunk.blocks[413] = 0;
		gui_chunk.blocks[414] = 0;
		gui_chunk.blocks[415] = 0;
		gui_chunk.blocks[416] = 0;
		gui_chunk.blocks[417] = 0;
		gui_chunk.blocks[418] = 0;
		gui_chunk.blocks[511] = 0;
		gui_chunk.blocks[512] = 0;
		gui_chunk.blocks[513] = 0;
		gui_chunk.blocks[514] = 0;
		gui_chunk.blocks[515] = 0;
		gui_chunk.blocks[516] = 0;
		gui_chunk.blocks[517] = 0;
		gui_chunk.blocks[518] = 0;
		gui_chunk.blocks[611] = 0;
		gui_chunk.blocks[612] = 0;
		gui_chunk.blocks[613] = 0;
		gui_chunk.blocks[614] = 0;
		gui_chunk.blocks[615] = 0;
		gui_chunk.blocks[616] = 0;
		gui_chunk.blocks[617] = 0;
		gui_chunk.blocks[618] = 0;
		gui_maker = (ChunkMaker)gui_chunk.block_obj.GetComponent("ChunkMaker");
		gui_maker.SetField(gui_chunk.blocks, gui_chunk.lights, 8);
		FmStatSharp.is_item_slots_disp = false;
		item_menu_bg_obj.SetActive(false);
		item_label_obj.SetActive(false);
		item_title_bg_obj.SetActive(false);
		trash_button_obj.SetActive(false);
		save_button_obj.SetActive(false);
		obj_button_obj.SetActive(false);
		menu_button_obj.SetActive(false);
		resume_button_obj.SetActive(false);
		server_ip_label.SetActive(false);
		item_page_button_obj.SetActive(false);
		player_obj.SendMessage("lock_cursor", UnityEngine.SendMessageOptions.DontRequireReceiver);
		// Any pending first click is dropped, so reopening the menu starts a new swap.
		current_selected_slot = -1;
		select_cursor_obj.SetActive(false);
	}

	/// <summary>
	/// Refills the menu mesh, then sets is_item_slots_disp and shows the widgets. The object button
	/// needs admin, the save button admin or edit mode, and server_ip_label a network peer. The
	/// cursor is unlocked so the slots can be clicked.
	/// </summary>
	public static void show_item_menu_gui_slots()
	{
		refresh_item_menu_gui_slots();
		FmStatSharp.is_item_slots_disp = true;
		item_menu_bg_obj.SetActive(true);
		item_label_obj.SetActive(true);
		item_title_bg_obj.SetActive(true);
		trash_button_obj.SetActive(true);
		menu_button_obj.SetActive(true);
		resume_button_obj.SetActive(true);
		item_page_button_obj.SetActive(true);
		if (is_admin)
			obj_button_obj.SetActive(true);
		if (is_admin || FmStatSharp.is_edit_mode)
			save_button_obj.SetActive(true);
		if (UnityEngine.Network.peerType != UnityEngine.NetworkPeerType.Disconnected)
			server_ip_label.SetActive(true);
		player_obj.SendMessage("unlock_cursor", UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}
