/// <summary>
/// The local player's slots: eight weapon slots (the row at the bottom of the screen) and two
/// pages of 32 item slots, each a block or weapon id with a count, and the copy of the weapon
/// slots kept while the player rides a titan.
/// </summary>
public class UserPlayer {

	const int BLOCK_NUM = 64;
	// In the editor the second item page holds water, the bottom block and the tools.
	static readonly short[] EDIT_ITEMS = { 7, 8, 104, 110, 121, 199, 204, 205, 206, 207, 208 };

	public short[] weapon_slots = new short[8];
	public short[] weapon_slots_num = new short[8];
	public short[] item_slots = new short[64];
	public short[] item_slots_num = new short[64];
	public int item_slot_page_index;
	public short[] cash_weapon_slots = new short[8];
	public short[] cash_weapon_slots_num = new short[8];

	/// <summary>
	/// The two equipped weapons, then blocks 1..6; the first item page holds blocks 9..40.
	/// Blocks come BLOCK_NUM at a time, tools one (the editor spends none).
	/// </summary>
	public void load_slots() {
		weapon_slots[0] = get_icon_id(DataController.data_weapon1_equipment);
		weapon_slots[1] = get_icon_id(DataController.data_weapon2_equipment);
		for (int i = 2; i < 8; i++) {
			weapon_slots[i] = (short)(i - 1);
			weapon_slots_num[i] = BLOCK_NUM;
		}
		for (int i = 0; i < 32; i++) {
			item_slots[i] = (short)(i + 9);
			item_slots_num[i] = BLOCK_NUM;
		}
		if (!FmStatSharp.is_edit_mode) return;
		for (int i = 0; i < EDIT_ITEMS.Length; i++) {
			item_slots[32 + i] = EDIT_ITEMS[i];
			item_slots_num[32 + i] = 1;
		}
	}

	static short get_icon_id(string p_item_name) {
		ShopItem item = GameParams.GetShopItem(p_item_name);
		if (item == null) return 0;
		return (short)item.icon_id;
	}
}
