/*
 * NbtTest runs for one frame with the working directory moved to a temp folder that holds
 * app_data. It logs its tags and writes app_data/kenta2.nbt. Both the directory and Console.Out
 * are restored in the finally before any assert runs. The file is then read back to check the gzip
 * header and the stage and blocks tags.
 */
using System;
using System.IO;
using LibNbt;
using LibNbt.Tags;
using Xunit;

public class J2_NbtSampleTests {
	[Fact]
	public void StartWritesCompressedSampleAndLogsItsTags() {
		UnityEngine.Player.Reset();
		string cwd = Directory.GetCurrentDirectory(), dir = Path.Combine(Path.GetTempPath(), "j2_" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "app_data"));
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		try {
			Directory.SetCurrentDirectory(dir);
			Console.SetOut(log);
			new UnityEngine.GameObject("nbt").AddComponent<NbtTest>();
			UnityEngine.Player.Frames(1);
		} finally {
			Console.SetOut(stdout);
			Directory.SetCurrentDirectory(cwd);
		}
		Assert.Contains("RootTag Name : level", log.ToString());
		Assert.Contains("tag name : name , kenta", log.ToString());
		Assert.Contains("tag age : age , 98", log.ToString());
		Assert.Contains("tag map stage : stage , hell", log.ToString());
		Assert.Contains("tag map stage : blocks , 13", log.ToString());

		string file = Path.Combine(dir, "app_data", "kenta2.nbt");
		// 0x1f 0x8b are the gzip magic bytes, so the whole file is compressed.
		Assert.Equal(new byte[] { 0x1f, 0x8b }, File.ReadAllBytes(file)[..2]);
		NbtFile read = new NbtFile();
		// Read as uncompressed, the gzip bytes are not valid NBT and the load throws. Read as
		// compressed, the same file loads.
		Assert.Throws<InvalidDataException>(() => read.LoadFile(file, false));
		read.LoadFile(file, true);
		Assert.Equal("hell", ((NbtString)read.Query("/level/map/stage")).Value);
		Assert.Equal(13, ((NbtIntArray)read.Query("/level/blocks")).Value.Length);
	}
}
