/*
 * Round-trip tests for the NBT map storage in FlexiNbt. Each test writes a level, field or header
 * into its own random temp folder, loads it back and compares the fields. Player.Reset clears the
 * static player state first. Other tests check that an old file with no version tag still loads,
 * that the map file is not gzipped as a whole even though its block data is compressed, and the
 * conversion between shorts and bytes.
 */
using System.IO;
using LibNbt;
using LibNbt.Tags;
using Xunit;

public class J1_MapFilesTests {
	static string TempFile(string name) {
		// A fresh random folder for each call keeps tests from sharing files. It also means a name
		// that was never saved, like none.fm, gives a path that does not exist.
		string dir = Path.Combine(Path.GetTempPath(), "j1_" + Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		return Path.Combine(dir, name);
	}

	[Fact]
	public void SavedLevelLoadsBackAndMissingFileGivesNull() {
		UnityEngine.Player.Reset();
		string path = TempFile("map.fm");
		// The block values include 258, which is over one byte, and -5, which is negative, so both
		// the high byte and the sign must survive the round trip.
		FlexiMineLevel level = new FlexiMineLevel(2, 3, new short[] { 1, 258, -5, 0, 7, 3 });
		level.p_spawn_x = 1.5f; level.p_spawn_y = 20f; level.p_spawn_z = -3.25f;
		FlexiNbt.save_map2(path, level);

		FlexiMineLevel back = FlexiNbt.load_map2(path);
		Assert.Equal(new short[] { 2, 3 }, new[] { back.hsize, back.vsize });
		Assert.Equal(level.blocks, back.blocks);
		Assert.Equal(new[] { 1.5f, 20f, -3.25f }, new[] { back.p_spawn_x, back.p_spawn_y, back.p_spawn_z });
		// A missing file gives null instead of an exception.
		Assert.Null(FlexiNbt.load_map2(TempFile("none.fm")));
	}

	[Fact]
	public void FieldAndHeaderFilesLoadBack() {
		UnityEngine.Player.Reset();
		string field = TempFile("0_0.fld"), header = TempFile("map.fmh");
		// A field_x of 70000 is larger than short.MaxValue, so reading it back unchanged shows the
		// field coordinates are stored wider than 16 bits.
		FlexiNbt.save_field(field, new FlexiMapField(4, 2, new short[] { 9, 9, 9, 1, 2, 3, 9, 9 }, 70000, -3));
		FlexiNbt.save_map_header(header, new FlexiMapHeader("world1", 4, 16, 8, 5));

		FlexiMapField f = FlexiNbt.load_field(field);
		Assert.Equal(new[] { 4, 2, 70000, -3 }, new[] { f.hsize, f.vsize, f.field_x, f.field_z });
		Assert.Equal(new short[] { 9, 9, 9, 1, 2, 3, 9, 9 }, f.blocks);
		FlexiMapHeader h = FlexiNbt.load_map_header(header);
		Assert.Equal("world1 4 16 8 5", h.folder_name + " " + h.fld_max + " " + h.chunk_size + " " + h.chunk_h_max + " " + h.chunk_v_max);
	}

	[Fact]
	public void Version1FileWithoutVerTagLoadsThroughTheFallback() {
		UnityEngine.Player.Reset();
		string path = TempFile("old.fm");
		// Built by hand as a compound named level with no ver tag, so load_map2 has to take its
		// version-1 path to read the blocks.
		new NbtFile() {
			RootTag = new NbtCompound("level") {
				new NbtShort("hsize", 1), new NbtShort("vsize", 2),
				new NbtFloat("p_spawn_x", 0.5f), new NbtFloat("p_spawn_y", 1f), new NbtFloat("p_spawn_z", 2f),
				new NbtShortArray("blocks", new short[] { 4, -1 })
			}
		}.SaveFile(path, false);

		FlexiMineLevel level = FlexiNbt.load_map2(path);
		Assert.Equal(new short[] { 4, -1 }, level.blocks);
		Assert.Equal(2f, level.p_spawn_z);
	}

	[Fact]
	public void MapFileIsPlainNbtWithTheBlocksCompressed() {
		UnityEngine.Player.Reset();
		string map = TempFile("big.fm");
		// 100 × 100 × 50 = 500000 zero shorts, which is 1000000 raw bytes, and the file must stay
		// under 20000 bytes, less than 2 percent of that.
		FlexiNbt.save_map2(map, new FlexiMineLevel(100, 50, new short[100 * 100 * 50]));
		byte[] bytes = File.ReadAllBytes(map);
		Assert.Equal(10, bytes[0]); // TAG_Compound first: no gzip header
		Assert.True(bytes.Length < 20000, "1000000 block bytes stored in " + bytes.Length);
		Assert.Equal(100 * 100 * 50, FlexiNbt.load_map2(map).blocks.Length);
	}

	[Fact]
	public void BytePairReadsBackAsTheSameShort() {
		short[] blocks = { 258, -1, short.MinValue, 0 };
		byte[] bytes = FlexiNbt.short_to_byte_array(blocks);
		// 258 is 0x0102, and its bytes come out as 2 then 1, so the low byte is written first. The
		// values -1 and short.MinValue check that the sign comes back too.
		Assert.Equal(new byte[] { 2, 1 }, bytes[..2]);
		Assert.Equal(blocks, FlexiNbt.byte_to_short_array(bytes));
	}
}
