/// <summary>
/// The kinds of blocks: the damage that breaks each and which are objects (map markers and items,
/// drawn apart from the ground), weapons (held, never placed), tools (placing them does something
/// else), unbreakable, or turnable (their turn kept in the ten-thousands of the id).
/// </summary>
public class flexi_block_util {

	const int KIND_BLOCK = 0;
	const int KIND_OBJECT = 1;
	const int KIND_WEAPON = 2;
	const int KIND_TOOL = 3;
	const int KIND_UNBREAKABLE = 4;
	const int KIND_ROTATABLE = 5;

	const int ID_MAX = 10000;

	// first id, last id, hp, kind; a later row overrides an earlier one.
	static readonly int[,] BLOCK_TABLE = {
		{ 1, 98, 30, KIND_BLOCK },
		{ 7, 7, 0, KIND_UNBREAKABLE },		// the bottom of the world
		{ 8, 8, 0, KIND_UNBREAKABLE },		// water
		{ 60, 69, 30, KIND_ROTATABLE },		// stairs and slopes
		{ 99, 99, 10, KIND_OBJECT },		// item block
		{ 100, 198, 0, KIND_WEAPON },		// weapons, by their shop icon ids
		{ 104, 104, 0, KIND_TOOL },			// places the chosen plan
		{ 110, 110, 0, KIND_TOOL },			// sentry gun
		{ 121, 121, 100, KIND_OBJECT },		// satellite
		{ 199, 199, 30, KIND_OBJECT },		// enemy spawn point
		{ 204, 205, 30, KIND_OBJECT },		// TNT generator, player spawn point
		{ 206, 208, 0, KIND_TOOL },			// titan call, eraser, area scan
		{ 256, 256, 30, KIND_BLOCK }
	};

	public static int[] block_hps;
	static int[] block_kinds;

	public static void load_block_data() {
		block_hps = new int[ID_MAX];
		block_kinds = new int[ID_MAX];
		for (int row = 0; row < BLOCK_TABLE.GetLength(0); row++)
			for (int id = BLOCK_TABLE[row, 0]; id <= BLOCK_TABLE[row, 1]; id++) {
				block_hps[id] = BLOCK_TABLE[row, 2];
				block_kinds[id] = BLOCK_TABLE[row, 3];
			}
	}

	public static bool is_object(int p_block) {
		return block_kinds[p_block % ID_MAX] == KIND_OBJECT;
	}

	public static bool is_rotatable(int p_block) {
		return block_kinds[p_block % ID_MAX] == KIND_ROTATABLE;
	}

	public static bool is_unbreakable(int p_block) {
		return block_kinds[p_block % ID_MAX] == KIND_UNBREAKABLE;
	}

	public static bool is_weapon(int p_block) {
		return block_kinds[p_block % ID_MAX] == KIND_WEAPON;
	}
}
