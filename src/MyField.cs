using System.IO;
using LibNbt;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// The block world of the game scene: FLDMAX x FLDMAX fields (flds[x, z]), each CHUNKMAX x
/// CHUNKVMAX x CHUNKMAX chunks of CHUNKSZ^3 blocks. Block (x, y, z) fills the world cell from
/// (x - 1, y - 1, z - 1) to (x, y, z) and belongs to chunk (x, y, z) / CHUNKSZ. A field's arrays
/// are indexed with toIndex(x, y, z, CHUNKMAX * CHUNKSZ), x and z taken inside the field.
/// A .fm map is one field; a .fhd map is a header and a file per field in map_folder_name.
/// </summary>
public class MyField {

	public static int FLDMAX = 1;
	public static float CHUNKMAX = 8;
	public static float CHUNKVMAX = 4;
	public static float CHUNKSZ = 16;

	public static MyField[,] flds;
	public static string map_folder_name = string.Empty;
	// Set in edit mode: a map that has no file yet starts as flat ground.
	public static bool is_gene_terrain;

	// Height of generated ground; its bottom layer is unbreakable.
	const int GENE_GROUND_HEIGHT = 4;
	const int GROUND_BLOCK = 1;
	const int BOTTOM_BLOCK = 7;
	const byte SUNLIGHT = 7;

	public int x;
	public int z;
	public short[] blocks;
	public byte[] damages;
	public byte[] lights;
	public Chunk[] chunks;
	public bool loaded;
	public bool is_loading;
	public bool need_update;
	public bool need_save;

	// Blocks across and up one field.
	static int fld_w() {
		return (int)(CHUNKMAX * CHUNKSZ);
	}

	static int fld_h() {
		return (int)(CHUNKVMAX * CHUNKSZ);
	}

	public static int toIndex(int x, int y, int z, float size) {
		int s = (int)size;
		return x + z * s + y * s * s;
	}

	int local_index(int p_x, int p_y, int p_z) {
		int w = fld_w();
		return toIndex(p_x - x * w, p_y, p_z - z * w, w);
	}

	// ---- map files ----

	/// <summary>
	/// A saved map (persistent data) comes before the one shipped with the game (streaming assets).
	/// </summary>
	static string get_file_path(string p_name) {
		string path = FlexiDataManager.get_file_name(p_name);
		if (File.Exists(path)) return path;
		return Path.Combine(Application.streamingAssetsPath, p_name);
	}

	static string get_fld_file_name(MyField p_fld) {
		return Path.Combine(map_folder_name, "fld_" + p_fld.x + "_" + p_fld.z + ".fld");
	}

	public static void init_flds() {
		flds = new MyField[FLDMAX, FLDMAX];
		for (int fx = 0; fx < FLDMAX; fx++)
			for (int fz = 0; fz < FLDMAX; fz++)
				flds[fx, fz] = new MyField() { x = fx, z = fz };
	}

	/// <summary>
	/// Gives a field its blocks (with none, flat ground when is_gene_terrain, else nothing) and
	/// chunks that all wait to be built.
	/// </summary>
	static void set_fld_blocks(MyField p_fld, short[] p_blocks) {
		int w = fld_w();
		int n = w * w * fld_h();
		if (p_blocks == null) {
			p_blocks = new short[n];
			if (is_gene_terrain) {
				for (int y = 0; y < GENE_GROUND_HEIGHT; y++)
					for (int i = 0; i < w * w; i++)
						p_blocks[y * w * w + i] = (short)(y == 0 ? BOTTOM_BLOCK : GROUND_BLOCK);
			}
		}
		p_fld.blocks = p_blocks;
		p_fld.damages = new byte[n];
		p_fld.lights = new byte[n];
		for (int i = 0; i < n; i++) p_fld.lights[i] = SUNLIGHT;
		int cm = (int)CHUNKMAX;
		p_fld.chunks = new Chunk[cm * cm * (int)CHUNKVMAX];
		for (int cy = 0; cy < (int)CHUNKVMAX; cy++)
			for (int cz = 0; cz < cm; cz++)
				for (int cx = 0; cx < cm; cx++)
					p_fld.chunks[toIndex(cx, cy, cz, cm)] = new Chunk((int)CHUNKSZ, cx, cy, cz, p_fld.x, p_fld.z);
		p_fld.loaded = true;
		p_fld.need_update = true;
	}

	// The start point of a map without one: on the ground in the middle of the world.
	static void set_start_on_floor() {
		int c = fld_w() * FLDMAX / 2;
		flexi_mine_controller.SP.init_start_pos = getBlockRealPos(getFloorPos(c, c));
	}

	public static void load_fm_file() {
		FlexiMineLevel level = FlexiNbt.load_map2(get_file_path(FmStatManager.current_fm_file_path));
		FLDMAX = 1;
		if (level != null) {
			CHUNKMAX = level.hsize / CHUNKSZ;
			CHUNKVMAX = level.vsize / CHUNKSZ;
		}
		init_flds();
		if (level == null) {
			Debug.Log("no map file : " + FmStatManager.current_fm_file_path);
			set_fld_blocks(flds[0, 0], null);
			set_start_on_floor();
			return;
		}
		set_fld_blocks(flds[0, 0], level.blocks);
		flexi_mine_controller.SP.init_start_pos = new Vector3(level.p_spawn_x, level.p_spawn_y, level.p_spawn_z);
		flexi_mine_controller.SP.put_real_objs();
	}

	/// <summary>
	/// Reads the header; fields load when the player comes near them, the middle one at once for
	/// the start point.
	/// </summary>
	public static void load_fhd_file() {
		FlexiMapHeader header = FlexiNbt.load_map_header(get_file_path(FmStatManager.current_fm_file_path));
		if (header != null) {
			map_folder_name = header.folder_name;
			FLDMAX = header.fld_max;
			CHUNKSZ = header.chunk_size;
			CHUNKMAX = header.chunk_h_max;
			CHUNKVMAX = header.chunk_v_max;
		} else {
			map_folder_name = Path.GetFileNameWithoutExtension(FmStatManager.current_fm_file_path);
		}
		init_flds();
		int c = fld_w() * FLDMAX / 2;
		load_fld(getFieldWithPos(new Vector3(c, 0, c)), true);
		set_start_on_floor();
	}

	public static void load_fld(MyField p_fld, bool p_from_file) {
		p_fld.is_loading = true;
		string path = get_file_path(get_fld_file_name(p_fld));
		FlexiMapField field_data = null;
		if (p_from_file && File.Exists(path)) field_data = FlexiNbt.load_field(path);
		set_fld_blocks(p_fld, field_data == null ? null : field_data.blocks);
		p_fld.is_loading = false;
	}

	/// <summary>
	/// Drops a field's blocks and chunk objects, saving its changes first when p_save is set.
	/// </summary>
	public static void unload_fld(MyField p_fld, bool p_save) {
		if (p_save && p_fld.need_save) save_fld(p_fld);
		foreach (Chunk chunk in p_fld.chunks) {
			if (chunk.block_obj) Object.Destroy(chunk.block_obj);
			if (chunk.item_obj) Object.Destroy(chunk.item_obj);
			if (chunk.water_obj) Object.Destroy(chunk.water_obj);
		}
		p_fld.blocks = null;
		p_fld.damages = null;
		p_fld.lights = null;
		p_fld.chunks = null;
		p_fld.loaded = false;
		p_fld.need_update = false;
	}

	static void save_fld(MyField p_fld) {
		string path = FlexiDataManager.get_file_name(get_fld_file_name(p_fld));
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		FlexiNbt.save_field(path, new FlexiMapField((short)fld_w(), (short)fld_h(), p_fld.blocks, p_fld.x, p_fld.z));
		p_fld.need_save = false;
	}

	/// <summary>
	/// Writes the map to persistent data in the format it was loaded in: a .fm level with the
	/// start point, or a header and the changed fields.
	/// </summary>
	public static void save_file_to_storage() {
		string path = FlexiDataManager.get_file_name(FmStatManager.current_fm_file_path);
		if (Path.GetExtension(path) == ".fm") {
			Vector3 start_pos = flexi_mine_controller.SP.init_start_pos;
			FlexiMineLevel level = new FlexiMineLevel((short)fld_w(), (short)fld_h(), flds[0, 0].blocks);
			level.p_spawn_x = start_pos.x;
			level.p_spawn_y = start_pos.y;
			level.p_spawn_z = start_pos.z;
			FlexiNbt.save_map2(path, level);
			flds[0, 0].need_save = false;
		} else {
			Directory.CreateDirectory(FlexiDataManager.get_file_name(map_folder_name));
			FlexiNbt.save_map_header(path, new FlexiMapHeader(map_folder_name, FLDMAX, (int)CHUNKSZ, (int)CHUNKMAX, (int)CHUNKVMAX));
			foreach (MyField fld in flds)
				if (fld.loaded && fld.need_save) save_fld(fld);
		}
		Debug.Log("File saved : " + path);
	}

	// ---- blocks and positions ----

	public static MyField getField(int x, int y, int z) {
		int w = fld_w();
		if (flds == null || x < 0 || y < 0 || z < 0 || y >= fld_h() || x >= w * FLDMAX || z >= w * FLDMAX) return null;
		return flds[x / w, z / w];
	}

	public static MyField getFieldWithPos(Vector3 p_pos) {
		int fx = (int)Mathf.Floor(p_pos.x / fld_w());
		int fz = (int)Mathf.Floor(p_pos.z / fld_w());
		if (flds == null || fx < 0 || fz < 0 || fx >= FLDMAX || fz >= FLDMAX) return null;
		return flds[fx, fz];
	}

	// Outside the world or in a field not loaded there is nothing (0).
	public static int getBlock(int x, int y, int z) {
		MyField fld = getField(x, y, z);
		if (fld == null || !fld.loaded) return 0;
		return fld.blocks[fld.local_index(x, y, z)];
	}

	public static void setBlock(int x, int y, int z, int p_block) {
		MyField fld = getField(x, y, z);
		if (fld == null || !fld.loaded) return;
		fld.blocks[fld.local_index(x, y, z)] = (short)p_block;
	}

	public static void setSunlight(int x, int y, int z, int p_light) {
		MyField fld = getField(x, y, z);
		if (fld == null || !fld.loaded) return;
		fld.lights[fld.local_index(x, y, z)] = (byte)p_light;
	}

	public static Vector3 get_chunk_pos(Vector3 p_pos) {
		return new Vector3(Mathf.Floor(p_pos.x / CHUNKSZ), Mathf.Floor(p_pos.y / CHUNKSZ), Mathf.Floor(p_pos.z / CHUNKSZ));
	}

	// A chunk by its place in the world; null outside it or in a field not loaded.
	public static Chunk getChunk(int cx, int cy, int cz) {
		int cm = (int)CHUNKMAX;
		if (flds == null || cx < 0 || cy < 0 || cz < 0 || cy >= (int)CHUNKVMAX || cx >= cm * FLDMAX || cz >= cm * FLDMAX) return null;
		MyField fld = flds[cx / cm, cz / cm];
		if (!fld.loaded) return null;
		return fld.chunks[toIndex(cx % cm, cy, cz % cm, cm)];
	}

	// The block whose cell holds a world position.
	public static Vector3 getCurrentBlockPos(Vector3 p_pos) {
		return new Vector3(Mathf.Floor(p_pos.x) + 1, Mathf.Floor(p_pos.y) + 1, Mathf.Floor(p_pos.z) + 1);
	}

	// The middle of a block's cell.
	public static Vector3 getBlockRealPos(Vector3 p_block_pos) {
		return p_block_pos - new Vector3(0.5f, 0.5f, 0.5f);
	}

	// The empty block on top of the highest block of a column.
	public static Vector3 getFloorPos(int x, int z) {
		for (int y = fld_h() - 1; y >= 0; y--)
			if (getBlock(x, y, z) != 0) return new Vector3(x, y + 1, z);
		return new Vector3(x, 0, z);
	}

	// _param is { damage, x, y, z } with a world position.
	public static Vector3 get_damage_block_pos(float[] _param) {
		return getCurrentBlockPos(new Vector3(_param[1], _param[2], _param[3]));
	}

	/// <summary>
	/// Copies the blocks and lights of a box of the chunk's field (x1, y1, z1 excluded) and one
	/// cell around it into the chunk, so its mesh knows which faces border empty cells.
	/// </summary>
	public static void getBothBox(Chunk p_chunk, float x0, float y0, float z0, float x1, float y1, float z1) {
		int w = (int)(x1 - x0) + 2;
		int ox = (int)(p_chunk.f_x * fld_w() + x0) - 1;
		int oy = (int)y0 - 1;
		int oz = (int)(p_chunk.f_z * fld_w() + z0) - 1;
		for (int y = 0; y < w; y++)
			for (int z = 0; z < w; z++)
				for (int x = 0; x < w; x++) {
					int i = toIndex(x, y, z, w);
					MyField fld = getField(ox + x, oy + y, oz + z);
					if (fld == null || !fld.loaded) {
						p_chunk.blocks[i] = 0;
						p_chunk.lights[i] = SUNLIGHT;
						continue;
					}
					int li = fld.local_index(ox + x, oy + y, oz + z);
					p_chunk.blocks[i] = fld.blocks[li];
					p_chunk.lights[i] = fld.lights[li];
				}
	}

	// Marks the chunks from one chunk place to another (both included) for rebuilding.
	static void mark_chunks(Vector3 p_from, Vector3 p_to, bool is_water, bool is_item) {
		for (int cy = (int)p_from.y; cy <= (int)p_to.y; cy++)
			for (int cz = (int)p_from.z; cz <= (int)p_to.z; cz++)
				for (int cx = (int)p_from.x; cx <= (int)p_to.x; cx++) {
					Chunk chunk = getChunk(cx, cy, cz);
					if (chunk == null) continue;
					chunk.needBlockUpdate = true;
					if (is_water) chunk.needWaterUpdate = true;
					if (is_item) chunk.needItemUpdate = true;
					chunk.update_priority = 0;
					flds[cx / (int)CHUNKMAX, cz / (int)CHUNKMAX].need_update = true;
				}
	}

	/// <summary>
	/// After a change at _param's position in chunk p_chunk_pos, the chunk beside a face that the
	/// position lies within one cell of is rebuilt too, as its border shows the changed cell.
	/// </summary>
	public static void update_next_chunks(Vector3 p_chunk_pos, float[] _param, bool is_water, bool is_item, int p_dis) {
		Vector3 from = p_chunk_pos - new Vector3(near_low(_param[1], p_chunk_pos.x), near_low(_param[2], p_chunk_pos.y), near_low(_param[3], p_chunk_pos.z));
		Vector3 to = p_chunk_pos + new Vector3(near_high(_param[1], p_chunk_pos.x), near_high(_param[2], p_chunk_pos.y), near_high(_param[3], p_chunk_pos.z));
		mark_chunks(from, to, is_water, is_item);
	}

	// 1 when a coordinate lies within one cell of its chunk's lower face, else 0.
	static int near_low(float p_pos, float p_chunk) {
		return p_pos - p_chunk * CHUNKSZ < 1 ? 1 : 0;
	}

	// 1 when a coordinate lies within one cell of its chunk's upper face, else 0.
	static int near_high(float p_pos, float p_chunk) {
		return p_pos - p_chunk * CHUNKSZ >= CHUNKSZ - 2 ? 1 : 0;
	}

	public static void update_all_chunks() {
		int cm = (int)CHUNKMAX * FLDMAX;
		mark_chunks(Vector3.zero, new Vector3(cm - 1, CHUNKVMAX - 1, cm - 1), true, true);
	}

	// ---- edit tools ----

	public static void fill2(int x0, int y0, int z0, int x1, int y1, int z1, int p_block) {
		for (int y = Mathf.Min(y0, y1); y <= Mathf.Max(y0, y1); y++)
			for (int z = Mathf.Min(z0, z1); z <= Mathf.Max(z0, z1); z++)
				for (int x = Mathf.Min(x0, x1); x <= Mathf.Max(x0, x1); x++)
					setBlock(x, y, z, p_block);
	}

	/// <summary>
	/// Saves the blocks of a box as a plan: its sizes and its blocks (x fastest, then z, then y),
	/// LZF-compressed as in map files.
	/// </summary>
	public static void scan_area(int x0, int y0, int z0, int x1, int y1, int z1, string file_name) {
		int sx = Mathf.Min(x0, x1);
		int sy = Mathf.Min(y0, y1);
		int sz = Mathf.Min(z0, z1);
		int xs = Mathf.Abs(x1 - x0) + 1;
		int ys = Mathf.Abs(y1 - y0) + 1;
		int zs = Mathf.Abs(z1 - z0) + 1;
		short[] plan_blocks = new short[xs * ys * zs];
		for (int y = 0; y < ys; y++)
			for (int z = 0; z < zs; z++)
				for (int x = 0; x < xs; x++)
					plan_blocks[x + z * xs + y * xs * zs] = (short)getBlock(sx + x, sy + y, sz + z);
		NbtFile new_file = new NbtFile() {
			RootTag = new NbtCompound("plan") {
				new NbtInt("x_size", xs),
				new NbtInt("y_size", ys),
				new NbtInt("z_size", zs),
				new NbtByteArray("blocks", CLZF2.Compress(FlexiNbt.short_to_byte_array(plan_blocks)))
			}
		};
		new_file.SaveFile(file_name, false);
		Debug.Log("Plan saved : " + file_name);
	}

	// A plan written by scan_area; null when there is no such file.
	public static FlexiPlan load_plan(string file_name) {
		string path = get_file_path(file_name);
		if (!File.Exists(path)) {
			Debug.Log("no plan file : " + path);
			return null;
		}
		NbtFile nbt_file = new NbtFile();
		nbt_file.LoadFile(path, false);
		int xs = ((NbtInt)nbt_file.Query("/plan/x_size")).Value;
		int ys = ((NbtInt)nbt_file.Query("/plan/y_size")).Value;
		int zs = ((NbtInt)nbt_file.Query("/plan/z_size")).Value;
		short[] plan_blocks = FlexiNbt.byte_to_short_array(CLZF2.Decompress(((NbtByteArray)nbt_file.Query("/plan/blocks")).Value));
		return new FlexiPlan(plan_blocks, xs, ys, zs);
	}

	/// <summary>
	/// Places a plan with its first block at p_pos, turned p_rot quarter turns about y (turnable
	/// blocks turn with it). Empty plan cells clear the world only with is_air; is_update marks
	/// the chunks it covers for rebuilding.
	/// </summary>
	public static void LoadPlanFile(string file_name, Vector3 p_pos, bool is_air, bool is_update, int p_rot) {
		FlexiPlan plan = load_plan(file_name);
		if (plan == null) return;
		for (int y = 0; y < plan.y_size; y++)
			for (int z = 0; z < plan.z_size; z++)
				for (int x = 0; x < plan.x_size; x++) {
					int block = plan.blocks[x + z * plan.x_size + y * plan.x_size * plan.z_size];
					if (block == 0 && !is_air) continue;
					if (flexi_block_util.is_rotatable(block)) block = block % 10000 + (block / 10000 + p_rot) % 4 * 10000;
					int rx = x;
					int rz = z;
					for (int r = 0; r < p_rot; r++) {
						int t = rx;
						rx = rz;
						rz = -t;
					}
					setBlock((int)p_pos.x + rx, (int)p_pos.y + y, (int)p_pos.z + rz, block);
				}
		if (is_update) {
			int reach = Mathf.Max(plan.x_size, plan.z_size);
			mark_chunks(get_chunk_pos(p_pos - new Vector3(reach, 1, reach)), get_chunk_pos(p_pos + new Vector3(reach, plan.y_size, reach)), true, true);
		}
	}
}
